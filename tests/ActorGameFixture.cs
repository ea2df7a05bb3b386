using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TelraNix.Bastille;
using TelraNix.Bastille.Audio;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Loads the game's textures and sounds once, as the game does when it starts, so actors can
    /// build their sprites and play their sounds; BastilleGame.Instance is this game, so the
    /// settings controls can change its display mode. It runs no scenes.
    /// The game is never disposed: disposing a MonoGame game shuts the audio system down for
    /// the rest of the process, under the sounds AudioManager holds, and any test run after
    /// these that plays a sound would throw.
    /// </summary>
    public class ActorGameFixture
    {
        private class ContentGame : BastilleGame
        {
            public ContentGame()
            {
                // Its window stays open; another title keeps it apart from a started game's.
                Window.Title = "Tests";
            }

            protected override void LoadContent()
            {
                AnimFactory.Load(new SpriteBatch(GraphicsDevice), Content);
                AudioManager.Load(Content);
            }

            protected override void Update(GameTime gameTime)
            {
            }

            protected override void Draw(GameTime gameTime)
            {
            }
        }

        private static ContentGame _game;

        public ActorGameFixture()
        {
            _game = new ContentGame();
            _game.RunOneFrame();
        }
    }

    [CollectionDefinition("Game content")]
    public class ActorGameCollection : ICollectionFixture<ActorGameFixture>
    {
    }
}
