/*
 * Turns a keyboard key into a short label. A fixed table covers editing, modifier and punctuation
 * keys. Digit and number-pad keys are worked out from their distance to the first key of their
 * run, and any other key keeps its enum name.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;

namespace TelraNix.Bastille
{
    static class KeysExtensions
    {
        /// <summary>
        /// Keys with a hand-picked label; OemPipe and OemBackslash both show as a backslash.
        /// </summary>
        static readonly Dictionary<Keys, string> ShortNames = new Dictionary<Keys, string>()
        {
            { Keys.Back, "Bksp" },
            { Keys.Escape, "Esc" },
            { Keys.Delete, "Del" },
            { Keys.Insert, "Ins" },
            { Keys.PageUp, "PgUp" },
            { Keys.PageDown, "PgDn" },
            { Keys.LeftShift, "LShift" },
            { Keys.RightShift, "RShift" },
            { Keys.LeftControl, "LCtrl" },
            { Keys.RightControl, "RCtrl" },
            { Keys.LeftAlt, "LAlt" },
            { Keys.RightAlt, "RAlt" },
            { Keys.CapsLock, "Caps" },
            { Keys.OemComma, "," },
            { Keys.OemPeriod, "." },
            { Keys.OemMinus, "-" },
            { Keys.OemPlus, "=" },
            { Keys.OemQuestion, "/" },
            { Keys.OemSemicolon, ";" },
            { Keys.OemQuotes, "'" },
            { Keys.OemOpenBrackets, "[" },
            { Keys.OemCloseBrackets, "]" },
            { Keys.OemPipe, "\\" },
            { Keys.OemBackslash, "\\" },
            { Keys.OemTilde, "`" },
        };

        /// <summary>
        /// A name short enough for a cheat sheet or a menu column: "LShift", "PgUp", "," and "5"
        /// for D5; other keys keep their enum name.
        /// </summary>
        public static string GetShortName(this Keys key)
        {
            string name;
            if (ShortNames.TryGetValue(key, out name))
                return name;
            // Relies on D0 to D9 being consecutive enum values: D5 - D0 is 5, giving "5".
            if (key >= Keys.D0 && key <= Keys.D9)
                return (key - Keys.D0).ToString();
            // Same idea for the number pad, with a prefix so NumPad5 reads "Num5" and not "5" like
            // D5.
            if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
                return "Num" + (key - Keys.NumPad0);
            return key.ToString();
        }
    }
}
