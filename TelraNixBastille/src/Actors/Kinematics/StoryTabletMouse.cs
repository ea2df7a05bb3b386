/*
 * A story tablet whose text is picked from the mouse story texts by its instance ID. Only instance
 * 3 is a restart hint: its constructor builds two copies of the text, one ending in the gamepad
 * button and one in the keyboard key mapped to RestartRoom. SetIntention then shows the copy for
 * whichever input player one is using before running the base logic.
 */
using TelraNix.Bastille.LevelData;
using Microsoft.Xna.Framework.Input;

namespace TelraNix.Bastille.Actors.Kinematics
{
    class StoryTabletMouse : StoryTabletBase
    {
        readonly string GamepadString;
        readonly string KeyboardString;
        readonly bool RestartHintTablet;

        public StoryTabletMouse(ThingDef thingDef, TileSets tileSet) :
            base( thingDef, tileSet, StoryTextCollection.GetText(StoryTextTypes.Mouse, thingDef.InstanceID) )
        {
            // Both hotkey strings are built once here from the mappings at construction time.
            if (thingDef.InstanceID == 3)
            {
                RestartHintTablet = true;
                Buttons btn;
                User.PlayerOneController.GetButtonMappedToAction(PlayerActions.RestartRoom, out btn);
                GamepadString = MyTextProvider.Text + " (Hotkey: " + btn.ToString() + ")";
                Keys key = User.PlayerOneController.GetKeyMappedToAction(PlayerActions.RestartRoom);
                KeyboardString = MyTextProvider.Text + " (Hotkey: " + key + ")";
            }
        }

        public override void SetIntention()
        {
            // Chosen again on every call, so the hint follows a switch between gamepad and
            // keyboard.
            if (RestartHintTablet)
                MyTextProvider.Text = User.PlayerOneController.IsUsingGamepad ? GamepadString : KeyboardString;
            base.SetIntention();
        }
    }
}
