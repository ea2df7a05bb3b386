/*
 * Keeps each piece of menu and screen text as a public static string field with an English
 * default. The fields are neither readonly nor const, so any code can assign another text to one,
 * and every reader gets whatever value is current when it reads.
 */
namespace TelraNix.Bastille.UI
{
    /// <summary>
    /// The text of the menus and screens.
    /// </summary>
    static class MenuStrings
    {
        public static string Died = "Died";
        public static string SoYouManagedToEscape = "So you managed to escape...";
        /// <summary>
        /// Holds the word alone, with no number and no space, so a count put before it needs its
        /// own separator.
        /// </summary>
        public static string TimesSuffix = "times";
        public static string TotalTime = "Total Time";

        public static string DisplayMode = "Display Mode";
        public static string Fullscreen = "Fullscreen";
        public static string FullscreenExpanded = "Fullscreen Expanded";
        public static string Windowed = "Windowed";
        public static string WindowedReduced = "Windowed Reduced";

        public static string InvalidKey = "That key cannot be used";
        public static string PressNewKey = "Press a new key";

        public static string KeyboardControls = "Keyboard Controls";
        public static string Language = "Language";
        public static string MenuBack = "Back";
        public static string MusicVolume = "Music Volume";
        public static string ReallyRestoreSettings = "Really restore the default settings?";
        public static string RestoreToDefault = "Restore to Default";
        public static string Settings = "Settings";
        public static string SoundEffectsVolume = "Sound Effects Volume";
        public static string XboxControllerConnected = "Gamepad connected";
        public static string XboxControllerNotConnected = "Gamepad not connected";
    }
}
