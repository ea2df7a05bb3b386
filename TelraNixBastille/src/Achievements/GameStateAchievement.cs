namespace TelraNix.Bastille.Achievements
{
    /// <summary>
    /// An achievement decided by a GameState. One made without a header is not reported.
    /// </summary>
    internal abstract class GameStateAchievement
    {
        public readonly AchievementHeader Header;

        protected GameStateAchievement()
        {
        }

        protected GameStateAchievement(AchievementHeader header, string statName)
        {
            Header = header;
        }

        public abstract bool CheckIfAccomplished(GameState gameState);
    }
}
