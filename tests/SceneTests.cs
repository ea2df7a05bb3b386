/*
 * Checks the final-shot tower and the play statistics screen. The tower test reads the tower's
 * private piece array and steps Update one frame at a time. It records the frame in which each
 * piece first starts and checks the sound flag on every frame. The statistics tests install a new
 * ActionScene as SceneManager's static instance and start a one-room custom game with a chosen
 * GameState. They then focus a PlayStatisticsScene and read the text of three of its private
 * sprites.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using TelraNix.Bastille;
using TelraNix.Bastille.Graphics;
using TelraNix.Bastille.LevelData;
using TelraNix.Bastille.Scenes;
using TelraNix.Bastille.Scenes.FinalShot;
using TelraNix.Bastille.UI;
using Xunit;

namespace Tests
{
    [Collection("Game content")]
    public class SceneTests
    {
        /// <summary>
        /// Reads a non-public instance field of the object's runtime type by reflection. A name
        /// that doesn't match makes GetField return null, so the GetValue call throws.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        [Fact]
        public void TowerPiecesFallInOrderWithTheirDelaysThenItReportsCrumbled()
        {
            var tower = new Tower(new ParallaxProvider());
            // The array is the tower's own, so each piece's state seen here changes as the tower
            // updates.
            TowerPiece[] pieces = Field<TowerPiece[]>(tower, "Pieces");
            var startFrames = new int[pieces.Length];
            tower.BeginFall();

            int frame = 0;
            // The 5000-frame cap ends the loop if the tower never reports that it has crumbled.
            for (; frame < 5000 && !tower.IsCompletelyCrumbled; frame++)
            {
                tower.Update(new GameTime());
                for (int i = 0; i < pieces.Length; i++)
                {
                    // Zero means not seen yet, which is why frames are stored plus one. A piece
                    // counts as started as soon as it is falling or already done.
                    if (startFrames[i] == 0 && (pieces[i].Falling || pieces[i].DoneFalling))
                        startFrames[i] = frame + 1;
                }
                // On every frame, the sound must be on exactly while more than one piece has not
                // finished falling.
                Assert.Equal(pieces.Count(p => !p.DoneFalling) > 1, tower.IsMakingSound);
            }

            Assert.True(tower.IsCompletelyCrumbled);
            Assert.All(pieces, p => Assert.True(p.DoneFalling));
            // The delays add up: the first piece falls at once, the others 90, 30, 50... frames apart.
            Assert.Equal(new[] { 1, 90, 120, 170, 290, 310, 340, 360 }, startFrames);
        }

        private static string[] StatisticsLines(GameState gameState)
        {
            var world = WorldDef.CreateCustomWorld();
            // This replaces shared static state, which is one more reason these tests run in a
            // serial collection.
            SceneManager.ActionSceneInstance = new ActionScene();
            SceneManager.ActionSceneInstance.StartGame(world, gameState, ActionSceneModes.SingleRoomFromCustomRooms);
            var scene = new PlayStatisticsScene();
            // The sprites are read straight after Focus, so their texts must be set by then.
            scene.Focus();
            return new[] { "TotalTimeSprite", "CompletionLevelSprite", "DiedSprite" }
                .Select(name => Field<TextSprite>(scene, name).Text).ToArray();
        }

        [Fact]
        public void PlayStatisticsShowTheGameStatesTimeDiscoverySheepAndDeaths()
        {
            var gameState = new GameState { TotalTime = new TimeSpan(1, 2, 3), TotalDeathCount = 4 };
            // This adds the 59 room ids 100 to 158.
            gameState.RoomsVisited.UnionWith(Enumerable.Range(100, 59));
            gameState.SheepObtained.UnionWith(new[] { 1, 2, 3 });

            string[] lines = StatisticsLines(gameState);

            // Starting the game visits its room: 60 of 121 rooms.
            Assert.Equal("1:02:03", lines[0]);
            // Sixty of 121 rooms is 0.49586…, shown rounded to two places as 49.59%.
            Assert.Equal("Room Discovery: 49.59%" + Environment.NewLine + "Sheep Rescued: 3 of 16" + Environment.NewLine, lines[1]);
            Assert.Equal("4 " + MenuStrings.TimesSuffix, lines[2]);
        }

        [Fact]
        public void PlayStatisticsListGlassFragmentsOnlyOnceASecretRoomIsBeaten()
        {
            var gameState = new GameState();
            // Two beaten secret rooms show as "2 of 14".
            gameState.SecretRoomsBeaten.UnionWith(new[] { 5, 6 });

            Assert.EndsWith("Glass Fragments: 2 of 14" + Environment.NewLine, StatisticsLines(gameState)[1]);
            // With none beaten, the completion text has no glass line at all.
            Assert.DoesNotContain("Glass", StatisticsLines(new GameState())[1]);
        }
    }
}
