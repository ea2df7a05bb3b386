namespace TelraNix.Bastille.Actors.Gadgets
{
    /// <summary>
    /// Off is 0, so an unset relay carries no power.
    /// </summary>
    public enum ConnectionStates
    {
        Off,
        On
    }
}
