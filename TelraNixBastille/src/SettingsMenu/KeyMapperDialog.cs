/*
 * Waits for the player to press one key or mouse button and exposes it as CapturedKey or
 * CapturedMouseButton, then closes itself so the owner can read the result in its Closed handler.
 * Each focus clears both results and the warning timer. Capture stays disarmed until one Update
 * sees no keys and neither mouse button held, so the press that opened the dialog is not taken. A
 * rejected key plays a sound and shows a red warning for 120 updates. Escape closes with no key
 * captured, and the Back action closes through HandleInput.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TelraNix.Bastille.UI;
using TelraNix.Bastille.Graphics;

namespace TelraNix.Bastille.SettingsMenu
{
    class KeyMapperDialog : Control, IControllable
    {
        public KeyMapperDialog()
        {
            _invalidKeyNotificationSprite = Scribe.CreateTextSprite(Fonts.Vinque);
            _invalidKeyNotificationSprite.Shadowed = true;
            _invalidKeyNotificationSprite.Centered = true;
            Focused += KeyMapperDialog_Focused;
        }

        void KeyMapperDialog_Focused(object sender, EventArgs e)
        {
            // Resetting on every focus clears whatever the previous capture left behind, so the
            // owner never reads a stale key or button.
            _invalidKeyNotificationSprite.DrawPosition = Screen.CenterPoint;
            _invalidKeyTimer = 0;
            CapturedKey = default(Keys);
            CapturedMouseButton = MouseButtons.None;
            
            // Make sure the user releases the key or else we'll get another event as soon as they start the key mapping.
            _readyToCaptureKey = false;
        }

        public Keys CapturedKey
        {
            get;
            private set;
        }

        public MouseButtons CapturedMouseButton
        {
            get;
            private set;
        }

        public override void HandleInput()
        {
            if (MyController.IsActionNew(PlayerActions.Back))
                Close();

            base.HandleInput();
        }

        public override void Close()
        {
            Visible = false;  // flicker flicker
            base.Close();
        }

        /// <summary>
        /// Accepts keys only by enum range. F1 to F12, Escape, the LeftWindows to Sleep block and
        /// Enter are refused first, then Tab through CapsLock and Space through RightAlt are
        /// accepted, and everything else is refused. Because the refusals are tested first, they
        /// win over any accepted range they fall inside.
        /// </summary>
        private static bool IsKeyValidToMap(Keys k)
        {
            if (k >= Keys.F1 && k <= Keys.F12) // these are reserved for debugging
                return false;

            if (k == Keys.Escape) // reserved for canceling
                return false;

            if (k >= Keys.LeftWindows && k <= Keys.Sleep) // excluded system keys
                return false;
            
            if (k == Keys.Enter) // not allowed
                return false;

            if (k >= Keys.Tab && k <= Keys.CapsLock) // tab, pause and lock keys
                return true;

            if (k >= Keys.Space && k <= Keys.RightAlt) // various symbols
                return true;

            return false;
        }

        TextSprite _invalidKeyNotificationSprite;
        /// <summary>
        /// Number of Update calls the red warning still has to show; zero means the normal white
        /// prompt.
        /// </summary>
        int _invalidKeyTimer;
        /// <summary>
        /// Stays false until a frame with every key and both checked mouse buttons released, so a
        /// held key or button can't be captured the moment the dialog opens.
        /// </summary>
        bool _readyToCaptureKey;
        
        public override void Update(GameTime gameTime)
        {
            // After a rejection sets the timer to 120, the next 120 calls decrement it to 119 down
            // to 0 and keep the warning. The call after that goes below zero, clamps back to 0 and
            // restores the white prompt.
            if (--_invalidKeyTimer < 0)
            {
                _invalidKeyTimer = 0;

                _invalidKeyNotificationSprite.Text = MenuStrings.PressNewKey;
                _invalidKeyNotificationSprite.DrawColor = Color.White;
            }
            else
            {
                _invalidKeyNotificationSprite.Text = MenuStrings.InvalidKey;
                _invalidKeyNotificationSprite.DrawColor = Color.Red;
            }

            if (HasExclusiveFocus)
            {
                #region Check whether we're holding down a valid key
                
                bool areKeysReleased = false;
                var keyboardState = Keyboard.GetState();
                // Only the first entry GetPressedKeys reports is considered, so with several keys
                // down the choice follows the order XNA returns them in.
                if (keyboardState.GetPressedKeys().Length > 0)
                {
                    if (_readyToCaptureKey)
                    {
                        // Record first key pressed
                        var newKey = keyboardState.GetPressedKeys()[0];
                        if (newKey == Keys.Escape)
                            CapturedKey = default(Keys);
                        else if (IsKeyValidToMap(newKey))
                            CapturedKey = newKey;
                        else
                        {
                            // we will mark this key invalid and wait for the next key
                            CapturedKey = default(Keys);
                            _invalidKeyTimer = 120;
                            SoundEffects.ArcDisconnect.Play();

                            // disregard the key until they've released it (so it doesn't cycle)
                            _readyToCaptureKey = false;
                            // Returning here skips the mouse checks and base.Update for this
                            // frame. Clearing the ready flag keeps the same held key from being
                            // rejected again on every frame.
                            return;
                        }

                        // Close and return captured key(s)
                        Close();
                    }
                }
                else
                {
                    areKeysReleased = true;
                }
                #endregion
                #region Check whether we're holding down a valid mouse button

                bool areMouseButtonsReleased = false;
                var mouseState = Mouse.GetState();
                // Left is tested before right, so with both buttons pressed the left one is
                // captured.
                if (mouseState.LeftButton == ButtonState.Pressed)
                {
                    if (_readyToCaptureKey)
                    {
                        CapturedMouseButton = MouseButtons.LeftButton;
                        Close();
                    }
                }
                else if (mouseState.RightButton == ButtonState.Pressed)
                {
                    if (_readyToCaptureKey)
                    {
                        CapturedMouseButton = MouseButtons.RightButton;
                        Close();
                    }
                }
                else
                {
                    areMouseButtonsReleased = true;
                }
                #endregion

                // allow capture on next update
                if (areKeysReleased && areMouseButtonsReleased)
                    _readyToCaptureKey = true;
            }
            
            base.Update(gameTime);
        }

        protected override void DrawMe(RenderGroup rg)
        {
            _invalidKeyNotificationSprite.Draw(rg);
        }
    }
}
