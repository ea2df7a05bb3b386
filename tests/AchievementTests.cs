using System;
using System.Linq;
using Steamworks;
using TelraNix.Bastille;
using TelraNix.Bastille.Achievements;
using TelraNix.Bastille.Scenes;
using Xunit;

namespace Tests
{
    public class AchievementTests
    {
        [Fact]
        public void BeatingTheGameReportsTheAccomplishedAchievementsThatHaveHeaders()
        {
            // A beaten game of 12 minutes with one secret room found is enough for the first
            // secret achievement and for the 30-minute speed run, while the sheep set stays empty.
            var gameState = new GameState { IsGameBeaten = true, TotalTime = TimeSpan.FromMinutes(12) };
            gameState.SecretRoomsFound.Add(7);

            ActionScene.ReportAchievements(gameState);

            string[] reported = Steam.ReportedAchievements;
            Assert.Contains("SECRET_FIND_1", reported);
            Assert.Contains("GS_SPEEDRUN_30", reported);
            // The secrets-beaten and secrets-revealed achievements have no header and are never
            // reported, and no sheep is not 16.
            Assert.DoesNotContain("GS_SHEEP_16", reported);
        }

        /// <summary>
        /// The time limit is strict: 29.9 minutes passes, exactly 30.0 fails, and an unbeaten game
        /// fails even at 5 minutes.
        /// </summary>
        [Theory]
        [InlineData(true, 29.9, true)]
        [InlineData(true, 30.0, false)]
        [InlineData(false, 5.0, false)]
        public void SpeedRunNeedsABeatenGameUnderThirtyMinutes(bool beaten, double minutes, bool expected)
        {
            var gameState = new GameState { IsGameBeaten = beaten, TotalTime = TimeSpan.FromMinutes(minutes) };
            Assert.Equal(expected, new SpeedRunAchievement().CheckIfAccomplished(gameState));
        }

        /// <summary>
        /// Enumerable.Range gives distinct ids 0 to sheep-1, so the set holds exactly that many
        /// sheep; only 16 passes, and 15 and 17 both fail.
        /// </summary>
        [Theory]
        [InlineData(15, false)]
        [InlineData(16, true)]
        [InlineData(17, false)]
        public void SheepFoundNeedsExactlySixteen(int sheep, bool expected)
        {
            var gameState = new GameState();
            gameState.SheepObtained.UnionWith(Enumerable.Range(0, sheep));
            Assert.Equal(expected, new SheepFoundAchievement().CheckIfAccomplished(gameState));
        }

        [Fact]
        public void SecretRoomCounts()
        {
            // One secret room found is enough for SecretFoundAchievement, while an empty set is
            // not.
            var none = new GameState();
            var one = new GameState();
            one.SecretRoomsFound.Add(3);

            Assert.False(new SecretFoundAchievement().CheckIfAccomplished(none));
            Assert.True(new SecretFoundAchievement().CheckIfAccomplished(one));
            // Their Num is never set, so any count, even none, is at least 0.
            Assert.True(new SecretsRevealedAchievement().CheckIfAccomplished(none));
            Assert.True(new SecretsBeatenAchievement().CheckIfAccomplished(none));
        }
    }
}
