using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TelraNix.Bastille.Audio;
using TelraNix.Bastille.Graphics;
using TelraNix.Bastille.Scenes;

namespace TelraNix.Bastille
{
	/// <summary>
	/// The game: loads the settings and content, starts the level sharing service, and runs the
	/// scenes at a fixed 60 frames a second on the virtual Screen, scaled into the window.
	/// </summary>
	class BastilleGame : Game
	{
		private static readonly Squared.Task.TaskScheduler _taskScheduler = new Squared.Task.TaskScheduler();

		private readonly GraphicsDeviceManager _graphics;
		private readonly RenderGroup _renderGroup = new RenderGroup();
		private SpriteBatch _spriteBatch;
		private RenderTarget2D _screenTarget;
		private ResolutionModes _resolutionMode = ResolutionModes.Windowed;

		public BastilleGame()
		{
			Instance = this;
			_graphics = new GraphicsDeviceManager(this);
			Content.RootDirectory = "Content";
			Window.Title = "TelraNix Bastille";
			IsMouseVisible = true;
			IsFixedTimeStep = true;
			TargetElapsedTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
		}

		public static BastilleGame Instance { get; private set; }

		/// <summary>
		/// Runs the level sharing service's tasks; stepped once a frame on the game's thread.
		/// </summary>
		public static Squared.Task.TaskScheduler TaskScheduler
		{
			get { return _taskScheduler; }
		}

		/// <summary>
		/// Read by the scenes when they are built: go straight to the title menu.
		/// </summary>
		public bool SplashScreenSuppressed { get; private set; }

		public void SuppressSplashScreen()
		{
			SplashScreenSuppressed = true;
		}

		/// <summary>
		/// Builds every scene afresh and enters the splash screen.
		/// </summary>
		public void InitializeScenes()
		{
			SceneManager.Initialize();
		}

		/// <summary>
		/// Fullscreen modes cover the whole desktop with a borderless window: Fullscreen keeps
		/// the screen's shape with black bars, Fullscreen Expanded stretches it over the whole
		/// display. Windowed shows the screen pixel for pixel in a window, Windowed Reduced at
		/// half that size; both are centred on the desktop.
		/// </summary>
		public static void UpdateDisplayMode(GraphicsSettings settings)
		{
			Instance.ApplyDisplayMode(settings.ResolutionMode);
		}

		private void ApplyDisplayMode(ResolutionModes mode)
		{
			_resolutionMode = mode;
			DisplayMode desktop = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode;
			int width = desktop.Width;
			int height = desktop.Height;
			if (mode == ResolutionModes.Windowed)
			{
				width = Screen.Width;
				height = Screen.Height;
			}
			else if (mode == ResolutionModes.WindowedReduced)
			{
				width = Screen.Width / 2;
				height = Screen.Height / 2;
			}

			bool fullscreen = mode == ResolutionModes.FullscreenFramed || mode == ResolutionModes.FullscreenExpanded;
			Window.IsBorderless = fullscreen;
			_graphics.PreferredBackBufferWidth = width;
			_graphics.PreferredBackBufferHeight = height;
			_graphics.ApplyChanges();
			Window.Position = new Point((desktop.Width - width) / 2, (desktop.Height - height) / 2);
		}

		protected override void LoadContent()
		{
			_spriteBatch = new SpriteBatch(GraphicsDevice);
			_screenTarget = new RenderTarget2D(GraphicsDevice, Screen.Width, Screen.Height);

			User.Load();
			UpdateDisplayMode(User.Settings.GraphicsSettings);

			AnimFactory.Load(_spriteBatch, Content);
			Fonts.Load(Content);
			AudioManager.Load(Content);
			AudioManager.SetMusicVolume(User.Settings.MusicVolume);
			AudioManager.SetSfxVolume(User.Settings.SfxVolume);

			LevelSharingService.Initialize();

			InitializeScenes();
		}

		protected override void Update(GameTime gameTime)
		{
			User.Update();
			TaskScheduler.Step();
			SceneManager.Update(gameTime);
			AudioManager.SoundPlayer.Update();
			base.Update(gameTime);
		}

		protected override void Draw(GameTime gameTime)
		{
			SceneManager.Draw(_renderGroup);

			// The scene is drawn on the virtual screen, which is then scaled into the window.
			BeginBatch(_spriteBatch);
			var screen = ApplyRenderTarget.Temporarily(GraphicsDevice, _spriteBatch, _screenTarget, BeginBatch);
			GraphicsDevice.Clear(Color.Black);
			_renderGroup.Execute(_spriteBatch);
			screen.Restore();

			GraphicsDevice.Clear(Color.Black);
			Screen.DrawArea = GetDrawArea(GraphicsDevice.PresentationParameters.BackBufferWidth, GraphicsDevice.PresentationParameters.BackBufferHeight);
			_spriteBatch.Draw(_screenTarget, Screen.DrawArea, Color.White);
			_spriteBatch.End();

			base.Draw(gameTime);
		}

		private static void BeginBatch(SpriteBatch spriteBatch)
		{
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp);
		}

		/// <summary>
		/// The part of the window the virtual screen is drawn to: all of it when expanded, else
		/// the largest area of the screen's shape, centred.
		/// </summary>
		private Rectangle GetDrawArea(int width, int height)
		{
			if (_resolutionMode == ResolutionModes.FullscreenExpanded)
				return new Rectangle(0, 0, width, height);

			float scale = Math.Min(width / (float)Screen.Width, height / (float)Screen.Height);
			int w = (int)(Screen.Width * scale);
			int h = (int)(Screen.Height * scale);
			return new Rectangle((width - w) / 2, (height - h) / 2, w, h);
		}
	}
}
