/*
 * Achievement that holds once the count of secret rooms found is at least the threshold in Num.
 */
namespace TelraNix.Bastille.Achievements
{
    internal class SecretsRevealedAchievement : GameStateAchievement
    {
        private readonly int Num;

        public override bool CheckIfAccomplished(GameState gameState)
        {
            return gameState.GetSecretRoomsFound() >= Num;
        }
    }
}
