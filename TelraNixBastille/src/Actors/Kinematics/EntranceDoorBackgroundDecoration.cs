/*
 * Stationary, intangible decoration that draws cell (2,3) of its tile set on the entrance-door
 * background layer.
 */
using TelraNix.Bastille.Physics;

namespace TelraNix.Bastille.Actors.Kinematics
{
    /// <summary>
    /// Nonfunctional background sprite for entrance doors.
    /// </summary>
    internal class EntranceDoorBackgroundDecoration : KinematicActor
    {
        public EntranceDoorBackgroundDecoration(TileSets tileSet)
            : base(KinematicMovingTypes.Stationary, true, ClippingModes.IntangibleToAll, tileSet)
        {
            // Besides being intangible, the body opts out of intersection detection and ignores
            // switches.
            this.Body.SuspendIntersectionDetection = true;
            this.Body.IgnoreSwitches = true;

            Sprite.Animation = AnimFactory.CreateSingle(this.MyTileSet, 2, 3);
            Sprite.Layer = SpriteLayers.BackgroundEntranceDoor;
        }
    }
}
