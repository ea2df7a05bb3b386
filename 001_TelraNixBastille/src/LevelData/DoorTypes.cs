namespace TelraNix.Bastille.LevelData
{
    /// <summary>
    /// The kinds of door a room holds: its exit, a secret door and a backtrack door.
    /// </summary>
    public enum DoorTypes
    {
        Exit,
        Secret,
        Backtrack
    }
}
