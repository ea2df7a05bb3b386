/*
 * Runs the top-level settings screen: one MenuControl over a menu of graphics, keyboard, two
 * volume sliders, an optional language item, restore-defaults and Back. Each sub-screen is a
 * hidden, disabled child until its item focuses it. On each focus of this control, User.Settings
 * is re-read into _settings, and each focus of the inner list reloads the graphics submenu and
 * sliders from _settings. Sub-screen close handlers copy results into _settings, save, then apply
 * effects such as a display mode change or rebuilt scenes. A text line, gold or gray, reports
 * whether a gamepad is connected.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TelraNix.Bastille.UI;
using TelraNix.Bastille.Graphics;

namespace TelraNix.Bastille.SettingsMenu
{
    class SettingsMenuControl : Control
    {
        /// <summary>
        /// Fixed at construction; its only effect is whether the language item is added to the
        /// menu.
        /// </summary>
        public bool ShowLanguage
        {
            get;
            private set;
        }

        GraphicsSettingsMenu _graphicsSettingsMenu;
		MenuItem _miGraphics;
        KeyboardSettingsMenu _keyboardSettingsMenu;

        Menu _myMenu;
        MenuControl _menuControl;
        SliderMenuItem _miBgmVolume;
        SliderMenuItem _miSfxVolume;
        /// <summary>
        /// Null until this control is first focused. Every handler reads or writes through it, so
        /// they depend on that focus having happened.
        /// </summary>
        Settings _settings;

        ConfirmationMenu _confirmationMenu;

        LanguageSelectionMenu _languageMenu;

        /// <summary>
        /// The menu is built here, so whether it lists the language item is decided here too.
        /// </summary>
        public SettingsMenuControl(bool showLanguage = false)
        {
            ShowLanguage = showLanguage;

            _languageMenu = new LanguageSelectionMenu();
            _languageMenu.Closed += _languageMenu_Closed;
            _languageMenu.Visible = false;
            _languageMenu.Enabled = false;
            AddChildControl(_languageMenu);

            // Set up submenus
            _graphicsSettingsMenu = new GraphicsSettingsMenu();
            _graphicsSettingsMenu.Closed += _graphicsSettingsMenu_Closed;
            _graphicsSettingsMenu.Visible = false;
            _graphicsSettingsMenu.Enabled = false;
            AddChildControl(_graphicsSettingsMenu);

            _keyboardSettingsMenu = new KeyboardSettingsMenu();
            // Unlike the graphics handler, nothing is copied into _settings here; only Save is
            // called before focus returns to the list.
            _keyboardSettingsMenu.Closed += (sender, eventArgs) =>
            {
                _settings.Save();
                _menuControl.Focus();
            };
            _keyboardSettingsMenu.Visible = false;
            _keyboardSettingsMenu.Enabled = false;
            AddChildControl(_keyboardSettingsMenu);

            _confirmationMenu = new ConfirmationMenu(MenuStrings.ReallyRestoreSettings);
            _confirmationMenu.Visible = false;
            _confirmationMenu.Enabled = false;
            _confirmationMenu.Closed += _confirmationMenu_Closed;
            AddChildControl(_confirmationMenu);

            // Set up main menu
            _myMenu = new Menu();
            _myMenu.Header = MenuStrings.Settings;

            _miGraphics = new MenuItem("Graphics Settings");
            _miGraphics.DoesNotCloseMenu = true;
            _miGraphics.Selected += (sender, eventArgs) => _graphicsSettingsMenu.Focus();
            _myMenu.Add(_miGraphics);

			var miKeyboard = new MenuItem(MenuStrings.KeyboardControls);
			miKeyboard.DoesNotCloseMenu = true;
			miKeyboard.Selected += (sender, eventArgs) => _keyboardSettingsMenu.Focus();
			_myMenu.Add(miKeyboard);
            
            // Whatever these constructor numbers set, Value is overwritten from the saved volumes
            // whenever _menuControl gains focus.
            _miBgmVolume = new SliderMenuItem(MenuStrings.MusicVolume, 0, 10, 7);
            _miBgmVolume.DoesNotCloseMenu = true;
            _miBgmVolume.ValueChanged += _miBgmVolume_ValueChanged;
            _miBgmVolume.Tag = "Music";
            _myMenu.Add(_miBgmVolume);

            _miSfxVolume = new SliderMenuItem(MenuStrings.SoundEffectsVolume, 0, 10, 10);
            _miSfxVolume.DoesNotCloseMenu = true;
            _miSfxVolume.ValueChanged += _miSfxVolume_ValueChanged;
            _miSfxVolume.Tag = "Sfx";
            _myMenu.Add(_miSfxVolume);

            if (ShowLanguage)
            {
                var miLanguage = new MenuItem(MenuStrings.Language);
                miLanguage.Selected += (sender, eventArgs) =>
                {
                    // SuppressSplashScreen is called before the language list opens; closing that
                    // list saves the choice and reinitializes the scenes.
                    BastilleGame.Instance.SuppressSplashScreen();
                    _languageMenu.Focus();
                };
                miLanguage.DoesNotCloseMenu = true;
                _myMenu.Add(miLanguage);
            }

            var miRestoreDefaults = new MenuItem(MenuStrings.RestoreToDefault);
            miRestoreDefaults.Selected += (sender, eventArgs) => _confirmationMenu.Focus();
            miRestoreDefaults.DoesNotCloseMenu = true;
            _myMenu.Add(miRestoreDefaults);

            var miBack = new MenuItem(MenuStrings.MenuBack);
            _myMenu.Add(miBack);
            
            _menuControl = new MenuControl();
            _menuControl.Closed += (sender, eventArgs) => Close();
            // Reloading on every focus of the list means values changed by a submenu or by
            // restore-defaults appear once the list has focus again.
            _menuControl.Focused += (sender, eventArgs) =>
            {
                _graphicsSettingsMenu.Settings = _settings.GraphicsSettings;
                _miBgmVolume.Value = _settings.MusicVolume;
                _miSfxVolume.Value = _settings.SfxVolume;
            };
            Focused += SettingsMenuControl_Focused;
            AddChildControl(_menuControl);

            _gamepadNotificationSprite = Scribe.CreateTextSprite(Fonts.Vinque);
        }

        void SettingsMenuControl_Focused(object sender, EventArgs e)
        {
            // abandon current user settings and read them again
            _settings = User.Settings;

            _menuControl.SetMenu(_myMenu, true);
        }        

        void _languageMenu_Closed(object sender, EventArgs e)
        {
            // The new language takes effect by saving and rebuilding the scenes through
            // InitializeScenes; this handler does not refocus the list.
            _settings.Language = _languageMenu.SelectedLanguageCode;

            _settings.Save();
            BastilleGame.Instance.InitializeScenes();
        }

        void _graphicsSettingsMenu_Closed(object sender, EventArgs e)
        {
            // Copy, save, then apply, so the display mode applied is the one just written.
            _settings.GraphicsSettings = _graphicsSettingsMenu.Settings;
            _settings.Save();
            BastilleGame.UpdateDisplayMode(_settings.GraphicsSettings);
            _menuControl.Focus();
        }

        void _confirmationMenu_Closed(object sender, EventArgs e)
        {
            // A cancelled confirmation changes and saves nothing.
            if (_confirmationMenu.IsOkSelected)
            {
                // capture the language so we can know whether it is necessary to restart
                var oldLanguage = _settings.Language;

                _settings.RestoreToDefault();
                _settings.Save();

                #region Restart on language change
                // Scenes are rebuilt only when defaults changed the language; otherwise only the
                // display mode is reapplied.
                if (oldLanguage != _settings.Language)
                {
                    BastilleGame.Instance.InitializeScenes();
                }
                #endregion

                BastilleGame.UpdateDisplayMode(_settings.GraphicsSettings);
            }
        }

        void _miBgmVolume_ValueChanged(object sender, int value)
        {
            // Each ValueChanged saves at once, so every slider change reaches disk immediately.
            _settings.MusicVolume = value;
            _settings.Save();
        }

        void _miSfxVolume_ValueChanged(object sender, int value)
        {
            _settings.SfxVolume = value;
            _settings.Save();
        }

        TextSprite _gamepadNotificationSprite;

        public override void Update(GameTime gameTime)
        {
            if (MyController.IsGamePadConnected)
            {
                _gamepadNotificationSprite.Text = MenuStrings.XboxControllerConnected;
                _gamepadNotificationSprite.DrawColor = Color.Gold;
            }
            else
            {
                _gamepadNotificationSprite.Text = MenuStrings.XboxControllerNotConnected;
                _gamepadNotificationSprite.DrawColor = Color.Gray;
            }

            // While this control holds exclusive focus, that is with no sub-screen open, focus is
            // handed to the list on every Update so the list receives input. The gamepad notice is
            // recentred on the same frames.
            if (HasExclusiveFocus)
            {
                _gamepadNotificationSprite.Center(27);
                _menuControl.Focus();
            }

            base.Update(gameTime);
        }

        protected override void DrawMe(RenderGroup rg)
        {
            _gamepadNotificationSprite.Draw(rg);
        }
    }
}
