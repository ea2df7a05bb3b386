/*
 * Shows the logo while _logoTimer runs, then the title menu. HandleInput stops the timer on OK or
 * Back. Update ticks the timer, and once it has stopped, it shows and focuses the menu whenever
 * the screen itself holds focus. Closing the menu or the settings hands focus back to this screen
 * through Control.Close, so the next Update reopens the menu, and Back on the title menu brings it
 * straight back.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TelraNix.Bastille.Graphics;
using TelraNix.Bastille.SettingsMenu;
using TelraNix.Bastille.UI;

namespace TelraNix.Bastille.Scenes
{
	/// <summary>
	/// Shows the logo, then the title menu: Create Room, Settings, Quit. OK or Back skips the
	/// logo.
	/// </summary>
	class SplashScreen : Control
	{
		private const int LogoFrames = 180;

		private readonly Sprite _logo;
		private readonly Timer _logoTimer = new Timer(LogoFrames);
		private readonly Menu _menu;
		private readonly MenuControl _menuControl;
		private readonly SettingsMenuControl _settingsMenu;

		public SplashScreen(bool skipLogo)
		{
			Texture2D logoTexture = AnimFactory.GetTileSheet(TileSets.MtbLogo);
			_logo = new Sprite(SpriteLayers.UIGraphics, AnimFactory.CreateSingle(TileSets.MtbLogo, logoTexture.Bounds), false);
			// With skipLogo the timer is not started, so the logo phase is skipped.
			if (!skipLogo)
			{
				_logoTimer.Start();
			}

			_settingsMenu = new SettingsMenuControl();
			_settingsMenu.Visible = false;
			_settingsMenu.Enabled = false;
			AddChildControl(_settingsMenu);

			_menu = new Menu();
			var miCreateRoom = new MenuItem("Create Room");
			miCreateRoom.Selected += (sender, eventArgs) => CustomRoomActions.CreateNewRoom();
			_menu.Add(miCreateRoom);
			var miSettings = new MenuItem(MenuStrings.Settings);
			// Settings takes focus from the menu without closing it; when the settings close,
			// focus returns to this screen and Update refocuses the menu.
			miSettings.DoesNotCloseMenu = true;
			miSettings.Selected += (sender, eventArgs) => _settingsMenu.Focus();
			_menu.Add(miSettings);
			var miQuit = new MenuItem("Quit");
			miQuit.Selected += (sender, eventArgs) => BastilleGame.Instance.Exit();
			_menu.Add(miQuit);

			_menuControl = new MenuControl();
			_menuControl.Visible = false;
			_menuControl.SetMenu(_menu, true);
			AddChildControl(_menuControl);
		}

		public override void HandleInput()
		{
			if (_logoTimer.IsNonZero &&
				(MyController.IsActionNew(PlayerActions.OK) || MyController.IsActionNew(PlayerActions.Back)))
			{
				// This runs inside base.Update, after Update's focus check, so the menu takes over
				// only on a later frame.
				_logoTimer.Clear();
			}
			base.HandleInput();
		}

		public override void Update(GameTime gameTime)
		{
			if (_logoTimer.IsNonZero)
			{
				_logoTimer.Tick();
			}
			// The menu takes focus whenever the screen itself holds it: after the logo, on
			// entering the scene, and when the settings or the menu close.
			else if (HasExclusiveFocus)
			{
				_menuControl.Visible = true;
				_menuControl.Focus();
			}
			base.Update(gameTime);
		}

		protected override void DrawMe(RenderGroup rg)
		{
			if (_logoTimer.IsNonZero)
			{
				_logo.Draw(rg, Screen.CenterPoint);
			}
			base.DrawMe(rg);
		}
	}
}
