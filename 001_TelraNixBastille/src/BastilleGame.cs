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
		/// Fullscreen modes fill the desktop: Fullscreen keeps the screen's shape with black bars,
		/// Fullscreen Expanded stretches it over the whole display. Windowed shows the screen
		/// pixel for pixel in a window, Windowed Reduced at half that size.
		/// </summary>
		public static void UpdateDisplayMode(GraphicsSettings settings)
		{
			Instance.ApplyDisplayMode(settings.ResolutionMode);
		}

		private void ApplyDisplayMode(ResolutionModes mode)
		{
			_resolutionMode = mode;
			DisplayMode desktop = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode;
			switch (mode)
			{
				case ResolutionModes.FullscreenFramed:
				case ResolutionModes.FullscreenExpanded:
					_graphics.HardwareModeSwitch = false;
					_graphics.IsFullScreen = true;
					_graphics.PreferredBackBufferWidth = desktop.Width;
					_graphics.PreferredBackBufferHeight = desktop.Height;
					break;
				case ResolutionModes.Windowed:
					_graphics.IsFullScreen = false;
					_graphics.PreferredBackBufferWidth = Screen.Width;
					_graphics.PreferredBackBufferHeight = Screen.Height;
					break;
				case ResolutionModes.WindowedReduced:
					_graphics.IsFullScreen = false;
					_graphics.PreferredBackBufferWidth = Screen.Width / 2;
					_graphics.PreferredBackBufferHeight = Screen.Height / 2;
					break;
			}
			_graphics.ApplyChanges();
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

			GraphicsDevice.SetRenderTarget(_screenTarget);
			GraphicsDevice.Clear(Color.Black);
			_spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp);
			_renderGroup.Execute(_spriteBatch);
			_spriteBatch.End();

			GraphicsDevice.SetRenderTarget(null);
			GraphicsDevice.Clear(Color.Black);
			Screen.DrawArea = GetDrawArea(GraphicsDevice.PresentationParameters.BackBufferWidth, GraphicsDevice.PresentationParameters.BackBufferHeight);
			_spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque, SamplerState.LinearClamp);
			_spriteBatch.Draw(_screenTarget, Screen.DrawArea, Color.White);
			_spriteBatch.End();

			base.Draw(gameTime);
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
