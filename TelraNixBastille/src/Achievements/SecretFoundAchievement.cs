/*
 * Achievement 1, which counts as accomplished once the game state reports at least one secret room
 * found. Its progress is tracked under its own stat key.
 */
namespace TelraNix.Bastille.Achievements
{
    internal class SecretFoundAchievement : GameStateAchievement
    {
        public SecretFoundAchievement() : base(new AchievementHeader { ID = 1, Name = "Find one secret room", ApiName = "SECRET_FIND_1" }, "stat_secret_rooms_found")
        { }

        public override bool CheckIfAccomplished(GameState gameState)
        {
            return gameState.GetSecretRoomsFound() > 0;
        }
    }
}
