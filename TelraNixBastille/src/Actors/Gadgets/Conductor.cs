namespace TelraNix.Bastille.Actors.Gadgets
{
    /// <summary>
    /// A gadget a seeker spark looks for; the spark finds it through its body's Tag.
    /// </summary>
    internal class Conductor : Gadget
    {
    }
}
