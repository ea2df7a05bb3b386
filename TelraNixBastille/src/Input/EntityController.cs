/*
 * Maps raw keyboard, mouse and gamepad input to PlayerActions for one player. Each Update call
 * moves the current snapshot into the last-frame fields and stores the new one, so IsActionSet
 * reads the current snapshot and IsActionNew means down now but up at the previous Update. An
 * action counts as down when its key in KeyMap, its mouse button in MouseMap or its fixed gamepad
 * button is down. The two DirectionalPad members read actions back through this class, and Update
 * advances them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace TelraNix.Bastille.Input
{
    /// <summary>
    /// Turns the keyboard, mouse and gamepad into PlayerActions. Update takes one snapshot a
    /// frame; an action is set while its key, mouse button or gamepad button is down, and new on
    /// the first frame it is down.
    /// </summary>
    public class EntityController
    {
        /// <summary>
        /// The key every action starts with. Actions bound to the mouse in DefaultMouseMap have a
        /// key here too, which a key binding of the player's own replaces.
        /// </summary>
        public static readonly Dictionary<PlayerActions, Keys> DefaultKeyMap = new Dictionary<PlayerActions, Keys>()
        {
            { PlayerActions.Nothing, Keys.None },
            { PlayerActions.CursorUp, Keys.Up },
            { PlayerActions.CursorDown, Keys.Down },
            { PlayerActions.CursorLeft, Keys.Left },
            { PlayerActions.CursorRight, Keys.Right },
            { PlayerActions.AltCursorUp, Keys.W },
            { PlayerActions.AltCursorDown, Keys.S },
            { PlayerActions.AltCursorLeft, Keys.A },
            { PlayerActions.AltCursorRight, Keys.D },
            { PlayerActions.MoveUp, Keys.Up },
            { PlayerActions.MoveDown, Keys.Down },
            { PlayerActions.MoveLeft, Keys.Left },
            { PlayerActions.MoveRight, Keys.Right },
            { PlayerActions.MoveNeutral, Keys.LeftControl },
            { PlayerActions.Jump, Keys.Space },
            { PlayerActions.Dash, Keys.LeftShift },
            { PlayerActions.SummonMouse, Keys.C },
            { PlayerActions.UseHat, Keys.X },
            { PlayerActions.EnterDoor, Keys.E },
            { PlayerActions.Pause, Keys.P },
            { PlayerActions.RestartRoom, Keys.R },
            { PlayerActions.EditorPrevTool, Keys.Q },
            { PlayerActions.EditCommandA, Keys.Z },
            { PlayerActions.EditCommandB, Keys.B },
            { PlayerActions.EditCommandX, Keys.X },
            { PlayerActions.EditCommandY, Keys.V },
            { PlayerActions.EditSetSpawnPoint, Keys.T },
            { PlayerActions.EditorNextTool, Keys.Tab },
            { PlayerActions.Delete, Keys.Delete },
            { PlayerActions.EditToggleEditorMode, Keys.M },
            { PlayerActions.EditName_OLD, Keys.N },
            { PlayerActions.EditMisc, Keys.G },
            { PlayerActions.Cheat, Keys.F9 },
            { PlayerActions.CheatAlt, Keys.F10 },
            { PlayerActions.Back, Keys.Escape },
            { PlayerActions.OK, Keys.Enter },
            { PlayerActions.ClickToSelect, Keys.Enter },
        };

        /// <summary>
        /// If both default maps are passed in, either Enter or a left click sets ClickToSelect,
        /// because IsDown checks every map.
        /// </summary>
        public static readonly Dictionary<PlayerActions, MouseButtons> DefaultMouseMap = new Dictionary<PlayerActions, MouseButtons>()
        {
            { PlayerActions.ClickToSelect, MouseButtons.LeftButton },
        };

        /// <summary>
        /// Gamepad buttons cannot be remapped: IsDown and IsAnyButtonDown read this static map
        /// directly. Some buttons serve several actions; for example DPadUp sets both CursorUp and
        /// EnterDoor, and B sets UseHat, EditCommandB and Back.
        /// </summary>
        static readonly Dictionary<PlayerActions, Buttons> DefaultButtonMap = new Dictionary<PlayerActions, Buttons>()
        {
            { PlayerActions.Nothing, Buttons.None },
            { PlayerActions.CursorUp, Buttons.DPadUp },
            { PlayerActions.CursorDown, Buttons.DPadDown },
            { PlayerActions.CursorLeft, Buttons.DPadLeft },
            { PlayerActions.CursorRight, Buttons.DPadRight },
            { PlayerActions.AltCursorUp, Buttons.RightThumbstickUp },
            { PlayerActions.AltCursorDown, Buttons.RightThumbstickDown },
            { PlayerActions.AltCursorLeft, Buttons.RightThumbstickLeft },
            { PlayerActions.AltCursorRight, Buttons.RightThumbstickRight },
            { PlayerActions.MoveUp, Buttons.LeftThumbstickUp },
            { PlayerActions.MoveDown, Buttons.LeftThumbstickDown },
            { PlayerActions.MoveLeft, Buttons.LeftThumbstickLeft },
            { PlayerActions.MoveRight, Buttons.LeftThumbstickRight },
            { PlayerActions.MoveNeutral, Buttons.LeftStick },
            { PlayerActions.Jump, Buttons.A },
            { PlayerActions.Dash, Buttons.X },
            { PlayerActions.SummonMouse, Buttons.Y },
            { PlayerActions.UseHat, Buttons.B },
            { PlayerActions.EnterDoor, Buttons.DPadUp },
            { PlayerActions.Pause, Buttons.Start },
            { PlayerActions.RestartRoom, Buttons.Back },
            { PlayerActions.EditorPrevTool, Buttons.LeftShoulder },
            { PlayerActions.EditCommandA, Buttons.A },
            { PlayerActions.EditCommandB, Buttons.B },
            { PlayerActions.EditCommandX, Buttons.X },
            { PlayerActions.EditCommandY, Buttons.Y },
            { PlayerActions.EditSetSpawnPoint, Buttons.LeftTrigger },
            { PlayerActions.EditorNextTool, Buttons.RightShoulder },
            { PlayerActions.Delete, Buttons.RightTrigger },
            { PlayerActions.EditToggleEditorMode, Buttons.Back },
            { PlayerActions.EditName_OLD, Buttons.RightStick },
            { PlayerActions.EditMisc, Buttons.LeftStick },
            { PlayerActions.Cheat, Buttons.BigButton },
            { PlayerActions.CheatAlt, Buttons.BigButton },
            { PlayerActions.Back, Buttons.B },
            { PlayerActions.OK, Buttons.A },
            { PlayerActions.ClickToSelect, Buttons.A },
        };

        /// <summary>
        /// Before the first Update these are default values, with no key down and the gamepad not
        /// connected, so anything held at the first Update counts as new.
        /// </summary>
        KeyboardState _keyboard, _lastKeyboard;
        GamePadState _gamePad, _lastGamePad;
        /// <summary>
        /// The mouse is kept only as held flags, read from MouseCursor in Update.
        /// </summary>
        bool _leftClick, _lastLeftClick, _rightClick, _lastRightClick;

        /// <summary>
        /// Uses the given maps, which stay shared: a change to them is in force at once.
        /// </summary>
        public EntityController(Dictionary<PlayerActions, Keys> keyMap, Dictionary<PlayerActions, MouseButtons> mouseMap)
        {
            // Stored by reference, so MapKey and MapMouseButton also change the caller's
            // dictionaries.
            KeyMap = keyMap;
            MouseMap = mouseMap;
            // The pads hold this controller and call IsActionSet and IsActionNew on it, so they
            // always see the snapshot Update last stored.
            Cursor = new DirectionalPad(this, PlayerActions.CursorUp, PlayerActions.CursorDown, PlayerActions.CursorLeft, PlayerActions.CursorRight);
            AltCursor = new DirectionalPad(this, PlayerActions.AltCursorUp, PlayerActions.AltCursorDown, PlayerActions.AltCursorLeft, PlayerActions.AltCursorRight);
        }

        public Dictionary<PlayerActions, Keys> KeyMap { get; private set; }
        public Dictionary<PlayerActions, MouseButtons> MouseMap { get; private set; }

        public DirectionalPad Cursor { get; private set; }
        public DirectionalPad AltCursor { get; private set; }

        /// <summary>
        /// Counts the snapshots taken by Update.
        /// </summary>
        public int FrameNumber { get; private set; }

        /// <summary>
        /// True once the gamepad was the last device used; a key or a click makes it false.
        /// </summary>
        public bool IsUsingGamepad { get; private set; }

        public bool IsGamePadConnected
        {
            // False before the first Update, because the default GamePadState is not connected.
            get { return _gamePad.IsConnected; }
        }

        /// <summary>
        /// Takes this frame's snapshot. mouse may be null when there is no mouse.
        /// </summary>
        public void Update(KeyboardState keyboard, GamePadState gamePad, MouseCursor mouse)
        {
            // Current moves into last before the new state is stored; reversing these steps would
            // make both equal and IsActionNew always false.
            _lastKeyboard = _keyboard;
            _lastGamePad = _gamePad;
            _lastLeftClick = _leftClick;
            _lastRightClick = _rightClick;

            _keyboard = keyboard;
            _gamePad = gamePad;
            // A null mouse counts as both buttons up, so an action bound to the mouse can then
            // only be set by its gamepad button.
            _leftClick = mouse != null && mouse.LeftClickHeld;
            _rightClick = mouse != null && mouse.RightClickHeld;

            // Any key held, not only a new one, keeps the flag false. The gamepad takes over only
            // on a frame with no key or click down, a changed gamepad state and a mapped button
            // down. For example, holding Space while pressing A leaves it false.
            if (_keyboard.GetPressedKeys().Length > 0 || _leftClick || _rightClick)
                IsUsingGamepad = false;
            else if (_gamePad.IsConnected && _gamePad != _lastGamePad && IsAnyButtonDown(_gamePad))
                IsUsingGamepad = true;

            // The pads update after the snapshot is stored, because DirectionalPad.Update calls
            // IsActionSet and counts held frames against this frame's state.
            FrameNumber++;
            Cursor.Update();
            AltCursor.Update();
        }

        static bool IsAnyButtonDown(GamePadState state)
        {
            // Only buttons listed in the button map are checked, so a button that no action uses
            // never switches to the gamepad.
            foreach (Buttons b in DefaultButtonMap.Values)
            {
                if (b != Buttons.None && state.IsButtonDown(b))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Throws KeyNotFoundException when the action has no key, for example when it is bound to
        /// a mouse button.
        /// </summary>
        public Keys GetKeyMappedToAction(PlayerActions action)
        {
            return KeyMap[action];
        }

        public void GetButtonMappedToAction(PlayerActions action, out Buttons button)
        {
            // An action with no entry yields the enum's default value, and the caller cannot tell
            // that case apart.
            DefaultButtonMap.TryGetValue(action, out button);
        }

        /// <summary>
        /// Binds the action to a key, dropping any mouse binding it had.
        /// </summary>
        public void MapKey(PlayerActions action, Keys key)
        {
            // The other map is cleared first, so after a remap the action is in only one of KeyMap
            // and MouseMap; its gamepad binding stays as it was.
            MouseMap.Remove(action);
            KeyMap[action] = key;
        }

        /// <summary>
        /// Binds the action to a mouse button, dropping any key binding it had.
        /// </summary>
        public void MapMouseButton(PlayerActions action, MouseButtons button)
        {
            // After this, GetKeyMappedToAction throws for the action, and
            // DirectionalPad.GetKeyList leaves it out.
            KeyMap.Remove(action);
            MouseMap[action] = button;
        }

        public bool IsActionSet(PlayerActions action)
        {
            return IsDown(action, _keyboard, _gamePad, _leftClick, _rightClick);
        }

        public bool IsActionNew(PlayerActions action)
        {
            // True only on the first Update where the action is down through any source. Holding
            // its key and then pressing its gamepad button is not new, because the action was
            // already down.
            return IsDown(action, _keyboard, _gamePad, _leftClick, _rightClick) &&
                !IsDown(action, _lastKeyboard, _lastGamePad, _lastLeftClick, _lastRightClick);
        }

        /// <summary>
        /// The keys down this frame that were up the frame before.
        /// </summary>
        public Keys[] GetNewKeys()
        {
            // Compares raw keys between the two snapshots and ignores actions.
            return _keyboard.GetPressedKeys().Where(k => _lastKeyboard.IsKeyUp(k)).ToArray();
        }

        public bool IsKeyDown(Keys key)
        {
            return _keyboard.IsKeyDown(key);
        }

        bool IsDown(PlayerActions action, KeyboardState keyboard, GamePadState gamePad, bool leftClick, bool rightClick)
        {
            // Nothing is bound to Keys.None and Buttons.None, but this check keeps it false
            // whatever the maps hold.
            if (action == PlayerActions.Nothing)
                return false;

            Keys key;
            // Sources are tried in the order key, mouse, gamepad, and any one of them being down
            // is enough; a key set to Keys.None is skipped.
            if (KeyMap.TryGetValue(action, out key) && key != Keys.None && keyboard.IsKeyDown(key))
                return true;

            MouseButtons mouseButton;
            if (MouseMap.TryGetValue(action, out mouseButton))
            {
                if ((mouseButton == MouseButtons.LeftButton && leftClick) || (mouseButton == MouseButtons.RightButton && rightClick))
                    return true;
            }

            Buttons button;
            // The gamepad is read only when it is connected, and its button comes from the fixed
            // map, not from KeyMap or MouseMap.
            if (gamePad.IsConnected && DefaultButtonMap.TryGetValue(action, out button) && button != Buttons.None && gamePad.IsButtonDown(button))
                return true;

            return false;
        }
    }
}
