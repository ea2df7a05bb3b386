namespace TelraNix.Bastille
{
    /// <summary>
    /// Unlocked is 0, so a door with no state set is open to pass.
    /// </summary>
    internal enum DoorLockStates
    {
        Unlocked,
        Locked
    }
}
