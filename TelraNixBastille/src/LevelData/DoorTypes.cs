namespace TelraNix.Bastille.LevelData
{
    /// <summary>
    /// The kinds of door a room holds.
    /// </summary>
    public enum DoorTypes
    {
        Exit
    }
}
