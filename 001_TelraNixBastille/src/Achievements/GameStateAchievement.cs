namespace TelraNix.Bastille.Achievements
{
    /// <summary>
    /// An achievement decided by a GameState. One made without a header is not reported.
    /// </summary>
    internal abstract class GameStateAchievement
    {
        public readonly AchievementHeader Header;
        public readonly string StatName;

        protected GameStateAchievement()
        {
        }

        protected GameStateAchievement(AchievementHeader header, string statName)
        {
            Header = header;
            StatName = statName;
        }

        public abstract bool CheckIfAccomplished(GameState gameState);
    }
}
