using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TelraNix.Bastille.Input;

namespace TelraNix.Bastille
{
    /// <summary>
    /// The player at the keyboard: their settings and their controller.
    /// </summary>
    static class User
    {
        public static Settings Settings { get; private set; }
        public static EntityController PlayerOneController { get; private set; }
        static Input.MouseCursor MouseCursor;

        /// <summary>
        /// Reads the settings and gives the controller their key map.
        /// </summary>
        public static void Load()
        {
            Settings = Settings.Load();
            MouseCursor = new Input.MouseCursor();
            PlayerOneController = new EntityController(Settings.KeyMap, Settings.MouseMap);
        }

        /// <summary>
        /// Takes this frame's input snapshot; called once a frame.
        /// </summary>
        public static void Update()
        {
            MouseCursor.Update();
            PlayerOneController.Update(Keyboard.GetState(), GamePad.GetState(PlayerIndex.One), MouseCursor);
        }
    }
}
