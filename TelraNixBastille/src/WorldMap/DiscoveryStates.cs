namespace TelraNix.Bastille.WorldMap
{
    /// <summary>
    /// Undiscovered is 0, the state of a room nobody has seen.
    /// </summary>
    internal enum DiscoveryStates
    {
        Undiscovered,
        Discovered
    }
}
