namespace TelraNix.Bastille.Actors.Gadgets
{
    /// <summary>
    /// Fires seeker sparks the way it faces.
    /// </summary>
    internal class LightningMachine : Gadget
    {
        public Directions Direction { get; protected set; }
    }
}
