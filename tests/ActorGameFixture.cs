using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TelraNix.Bastille;
using TelraNix.Bastille.Audio;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Loads the game's textures and sounds once, as the game does when it starts, so actors can
    /// build their sprites and play their sounds.
    /// </summary>
    public class ActorGameFixture : IDisposable
    {
        private class ContentGame : Game
        {
            public ContentGame()
            {
                new GraphicsDeviceManager(this);
                Content.RootDirectory = "Content";
            }
        }

        private readonly ContentGame _game = new ContentGame();

        public ActorGameFixture()
        {
            _game.RunOneFrame();
            AnimFactory.Load(new SpriteBatch(_game.GraphicsDevice), _game.Content);
            AudioManager.Load(_game.Content);
        }

        public void Dispose()
        {
            _game.Dispose();
        }
    }

    [CollectionDefinition("Game content")]
    public class ActorGameCollection : ICollectionFixture<ActorGameFixture>
    {
    }
}
