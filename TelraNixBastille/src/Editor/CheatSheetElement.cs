using System.Collections.Generic;
using TelraNix.Bastille.Input;
using Microsoft.Xna.Framework.Input;

namespace TelraNix.Bastille.Editor
{
    internal class CheatSheetElement
    {
        public string UpperLine { get; set; }
        public string LowerLine { get; set; }

        /// <summary>
        /// Get the PlayerAction mapped using the SetMappedAction method
        /// </summary>
        public PlayerActions MappedAction { get; private set; }

        /// <summary>
        /// Get the Directional Pad mapped using the SetMappedAction method
        /// </summary>
        public DirectionalPad DirectionalPad { get; private set; }

        public string Hotkey { get; set; }

        public bool Hidden { get; set; }

        public CheatSheetElement()
        {
        }

        public CheatSheetElement(string upperline)
        {
            this.UpperLine = upperline;
        }

        /// <summary>
        /// Use the hotkeys for a PlayerActions
        /// </summary>
        public void SetMappedAction(PlayerActions action)
        {
            this.MappedAction = action;
            // Action and directional pad are exclusive: setting one clears the other.
            this.DirectionalPad = null;

            Buttons padButton = Buttons.A;
            User.PlayerOneController.GetButtonMappedToAction(MappedAction, out padButton);

            // Fix up stuff for display
            bool keyNotMapped = false;
            Keys kMapped = Keys.A;
            // An action with no key mapping leaves Hotkey at its previous value instead of
            // throwing.
            try
            {
                kMapped = User.PlayerOneController.GetKeyMappedToAction(MappedAction);
            }
            catch (KeyNotFoundException)
            {
                keyNotMapped = true;
            }
            if (!keyNotMapped)
                Hotkey = kMapped.GetShortName();

        }

        /// <summary>
        /// Use the hotkeys for a DirectionalPad
        /// </summary>
        public void SetMappedAction(DirectionalPad dpad, bool horizontalOnly)
        {
            // Nothing marks this element as directional-pad mode.
            this.MappedAction = PlayerActions.Nothing;
            this.DirectionalPad = dpad;

            Hotkey = dpad.GetKeyList(horizontalOnly);
        }

        public override string ToString()
        {
            // Gives e.g. "Jump[Space]". A null line appears as empty text.
            return UpperLine + "[" + LowerLine + "]";
        }
    }
}
