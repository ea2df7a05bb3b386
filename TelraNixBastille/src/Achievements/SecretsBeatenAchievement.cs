/*
 * Achievement that holds once the count of secret rooms beaten is at least the threshold in Num.
 */
namespace TelraNix.Bastille.Achievements
{
    internal class SecretsBeatenAchievement : GameStateAchievement
    {
        private readonly int Num;

        public override bool CheckIfAccomplished(GameState gameState)
        {
            return gameState.GetSecretRoomsBeaten() >= Num;
        }
    }
}
