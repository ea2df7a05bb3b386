namespace TelraNix.Bastille.LevelData
{
    /// <summary>
    /// Links mechanisms of one group, such as a chain's driver, anchors and cars. None (0) is the
    /// default; the values are stored as ints.
    /// </summary>
    public enum GroupIDs
    {
        None,
        Group1,
        Group2,
        Group3,
        Group4
    }
}
