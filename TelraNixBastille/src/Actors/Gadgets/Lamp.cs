namespace TelraNix.Bastille.Actors.Gadgets
{
    /// <summary>
    /// The light on a switch; a disabled lamp is dark.
    /// </summary>
    public class Lamp
    {
        public bool Disabled { get; set; }
    }
}
