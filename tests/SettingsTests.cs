/*
 * Covers the settings file and the Settings screen. Each test points Settings.DataDirectory at its
 * own new temporary folder and reloads User, so it starts from defaults and no file. Dispose
 * restores the directory and deletes the folder. Some tests change User.Settings and the player
 * one controller directly and round-trip them through Save and Load. Others open
 * SettingsMenuControl and steer it with Press, which depends on the order of its menu items. They
 * then check the settings in memory and what Settings.Load reads back from disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TelraNix.Bastille;
using TelraNix.Bastille.SettingsMenu;
using TelraNix.Bastille.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the Settings screen as the title menu opens it, a frame at a time, with the keys
    /// held in each frame; the settings folder is a temporary one. KeyMapperDialog plays a sound
    /// on a refused key, so these run beside the loaded game content.
    /// </summary>
    [Collection("Game content")]
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets a folder with a new Guid in
        /// its name.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "tnb-settings-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This is read before the constructor changes the directory, so Dispose can put the old
        /// value back.
        /// </summary>
        private readonly string _savedDataDirectory = Settings.DataDirectory;

        public SettingsTests()
        {
            Settings.DataDirectory = _folder;
            // Loading from the empty folder gives default settings, such as a music volume of 7.
            User.Load();
        }

        public void Dispose()
        {
            Settings.DataDirectory = _savedDataDirectory;
            // The folder only exists once something has been saved into it.
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        /// <summary>
        /// KeyMapperDialog reads the keyboard itself, so the keys go to MonoGame's keyboard too.
        /// </summary>
        private static void Frame(Control root, params Keys[] keys)
        {
            // This sets MonoGame's private static key list by reflection. The controller update
            // follows, and only then the control update, so the whole frame sees the same held
            // keys.
            typeof(Keyboard).GetField("_keys", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new List<Keys>(keys));
            User.PlayerOneController.Update(new KeyboardState(keys), default(GamePadState), null);
            root.Update(new GameTime());
        }

        private static void Press(Control root, Keys key)
        {
            Frame(root, key);
            // The empty frame releases the key, so the next Press begins with no key held.
            Frame(root);
        }

        private static SettingsMenuControl OpenSettings(bool showLanguage = false)
        {
            var settings = new SettingsMenuControl(showLanguage);
            settings.Focus();
            // One frame with no keys runs before the test's first press.
            Frame(settings);
            return settings;
        }

        [Fact]
        public void SettingsSaveAndLoadRoundTrip()
        {
            // Nothing has been saved yet, so the music volume is the default.
            Assert.False(File.Exists(Path.Combine(_folder, Settings.Filename)));
            Assert.Equal(7, User.Settings.MusicVolume);

            User.Settings.MusicVolume = 3;
            User.Settings.SfxVolume = 0;
            User.Settings.GraphicsSettings = new GraphicsSettings() { ResolutionMode = ResolutionModes.WindowedReduced };
            User.PlayerOneController.MapKey(PlayerActions.Jump, Keys.K);
            User.PlayerOneController.MapMouseButton(PlayerActions.Dash, MouseButtons.RightButton);
            User.Settings.Save();

            // Reloading reads back the file that Save just wrote into the temporary folder.
            User.Load();
            Assert.Equal(3, User.Settings.MusicVolume);
            Assert.Equal(0, User.Settings.SfxVolume);
            Assert.Equal(ResolutionModes.WindowedReduced, User.Settings.GraphicsSettings.ResolutionMode);
            Assert.Equal(Keys.K, User.PlayerOneController.GetKeyMappedToAction(PlayerActions.Jump));
            // A mouse binding replaces the key, which callers such as CheatSheetElement expect to
            // be missing.
            Assert.Equal(MouseButtons.RightButton, User.Settings.MouseMap[PlayerActions.Dash]);
            Assert.Throws<KeyNotFoundException>(() => User.PlayerOneController.GetKeyMappedToAction(PlayerActions.Dash));
        }

        [Fact]
        public void RestoreToDefaultAsksFirstThenRestoresAndSavesTheKeyMapInForce()
        {
            User.Settings.MusicVolume = 2;
            User.PlayerOneController.MapKey(PlayerActions.Jump, Keys.K);
            // Saving values that differ from the defaults makes the restore visible both in memory
            // and on disk.
            User.Settings.Save();
            var settings = OpenSettings();

            // Without the language item, four Downs reach the restore item.
            for (int i = 0; i < 4; i++)
                Press(settings, Keys.Down);
            Press(settings, Keys.Enter);
            // The question starts on Cancel.
            Press(settings, Keys.Enter);
            // After Cancel, the volume and the key are unchanged.
            Assert.Equal(2, User.Settings.MusicVolume);
            Assert.Equal(Keys.K, User.PlayerOneController.GetKeyMappedToAction(PlayerActions.Jump));

            Press(settings, Keys.Enter);
            // Up moves the choice off Cancel, so the next Enter confirms.
            Press(settings, Keys.Up);
            Press(settings, Keys.Enter);
            Assert.Equal(7, User.Settings.MusicVolume);
            Assert.Equal(Keys.Space, User.PlayerOneController.GetKeyMappedToAction(PlayerActions.Jump));
            // Restoring also saves, so a fresh Load reads the defaults back from the file.
            Assert.Equal(7, Settings.Load().MusicVolume);
            Assert.Equal(Keys.Space, Settings.Load().KeyMap[PlayerActions.Jump]);
        }

        [Fact]
        public void KeyboardControlsRemapThroughKeyMapperDialogAndSaveOnClose()
        {
            var settings = OpenSettings();
            Press(settings, Keys.Down);
            // The item one down opens the keyboard controls list.
            Press(settings, Keys.Enter);
            // Jump is the fourteenth action listed.
            for (int i = 0; i < 13; i++)
                Press(settings, Keys.Down);

            Press(settings, Keys.Enter);
            // Enter opens KeyMapperDialog for Jump, and Escape closes it with the binding
            // unchanged.
            Press(settings, Keys.Escape);
            Assert.Equal(Keys.Space, User.PlayerOneController.GetKeyMappedToAction(PlayerActions.Jump));

            Press(settings, Keys.Enter);
            // F5 is refused, and the dialog stays open for another key.
            Press(settings, Keys.F5);
            Assert.Equal(Keys.Space, User.PlayerOneController.GetKeyMappedToAction(PlayerActions.Jump));
            // K is accepted and takes effect at once.
            Press(settings, Keys.K);
            Assert.Equal(Keys.K, User.PlayerOneController.GetKeyMappedToAction(PlayerActions.Jump));
            // Nothing is written to disk until the controls screen closes.
            Assert.False(File.Exists(Path.Combine(_folder, Settings.Filename)));

            Press(settings, Keys.Escape);
            // Escape closes the controls screen, and that close saves the new map.
            Assert.Equal(Keys.K, Settings.Load().KeyMap[PlayerActions.Jump]);
        }

        [Fact]
        public void LanguageItemShownWhenAskedForSavesTheChosenLanguage()
        {
            // A stored "xx" lets the later "en" show that the menu wrote the choice.
            User.Settings.Language = "xx";
            User.Settings.Save();
            var settings = OpenSettings(showLanguage: true);
            // With the language item shown, four Downs reach it.
            for (int i = 0; i < 4; i++)
                Press(settings, Keys.Down);
            Press(settings, Keys.Enter);
            // The first Enter opens the choice, and the second picks the entry under the cursor.
            Press(settings, Keys.Enter);
            Assert.Equal("en", Settings.Load().Language);
        }

        [Fact]
        public void VolumeSliderStepIsSavedAtOnceAndStopsAtTen()
        {
            var settings = OpenSettings();
            Press(settings, Keys.Down);
            Press(settings, Keys.Down);
            // Two Downs reach the music slider, and Right steps it from 7 to 8.
            Press(settings, Keys.Right);
            Assert.Equal(8, User.Settings.MusicVolume);
            // Each step is written straight away, with no need to close the screen.
            Assert.Equal(8, Settings.Load().MusicVolume);

            Press(settings, Keys.Down);
            Press(settings, Keys.Right);
            // The effects slider, next down, still saves 10 after a Right step, so it goes no
            // higher.
            Assert.Equal(10, Settings.Load().SfxVolume);
        }
    }
}
