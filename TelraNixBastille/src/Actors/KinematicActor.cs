using TelraNix.Bastille.Physics;

namespace TelraNix.Bastille.Actors
{
    /// <summary>
    /// An actor whose body is a kinematic: a wall, block or fixture that moves only as told.
    /// </summary>
    public class KinematicActor : Actor
    {
        /// <summary>
        /// A stationary body that clips nothing.
        /// </summary>
        public KinematicActor()
            : this(KinematicMovingTypes.Stationary, true, ClippingModes.IntangibleToAll, TileSets.Prison)
        {
        }

        public KinematicActor(KinematicMovingTypes movingType, bool skipJump, ClippingModes clipMode, TileSets tileSet)
        {
            KinematicBody = new KinematicBody(movingType, skipJump, clipMode);
            SetBody(KinematicBody);
            MyTileSet = tileSet;
            Sprite.Layer = SpriteLayers.GENERIC_KINEMATICS;
        }

        public KinematicBody KinematicBody { get; private set; }
    }
}
