namespace TelraNix.Bastille.Actors.Gadgets
{
    /// <summary>
    /// The piece of a chain a driver is attached to, and the way that piece runs.
    /// </summary>
    public struct ChainSection
    {
        public Chain Chain { get; private set; }
        public Directions Direction { get; private set; }
    }
}
