namespace TelraNix.Bastille.Achievements
{
    /// <summary>
    /// Identifies an achievement; ApiName is the name it is reported under.
    /// </summary>
    internal class AchievementHeader
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string ApiName { get; set; }
    }
}
