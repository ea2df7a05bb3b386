/*
 * Achievement 3. It is met only when the sheep obtained count is exactly 16, so any higher or
 * lower count leaves it unmet.
 */
namespace TelraNix.Bastille.Achievements
{
    internal class SheepFoundAchievement : GameStateAchievement
    {
        public SheepFoundAchievement() : base(new AchievementHeader { ID = 3, Name = "Release 16 sheep soul orbs", ApiName = "GS_SHEEP_16" }, "stat_gs_sheep_16")
        { }

        public override bool CheckIfAccomplished(GameState gameState)
        {
            return gameState.GetSheepObtainedCount() == 16;
        }
    }
}
