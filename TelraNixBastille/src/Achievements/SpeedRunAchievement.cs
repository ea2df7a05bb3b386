/*
 * Achievement 2 is met when the game is beaten with a total play time under Minutes, which the
 * constructor fixes at 30.
 */
namespace TelraNix.Bastille.Achievements
{
    /// <summary>
    /// Complete the game in 30 mins
    /// </summary>
    internal class SpeedRunAchievement : GameStateAchievement
    {
        public readonly int Minutes;
        
        public SpeedRunAchievement() : base(new AchievementHeader { ID = 2, Name = "Speed Escape", ApiName = "GS_SPEEDRUN_30" }, "stat_gs_speedrun_30")
        {
            Minutes = 30;
        }

        public override bool CheckIfAccomplished(GameState gameState)
        {
            if (gameState.IsGameBeaten)
            {
                // The comparison is strict and TotalMinutes is fractional, so 29.99 minutes passes
                // and exactly 30.0 fails.
                return gameState.TotalTime.TotalMinutes < Minutes;
            }
            else
            {
                return false;
            }
        }
    }
}
