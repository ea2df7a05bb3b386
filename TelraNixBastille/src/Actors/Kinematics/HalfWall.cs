/*
 * Declares HalfWall, a KinematicActor that holds one readonly Directions value.
 */
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille.Actors.Kinematics
{
    class HalfWall : KinematicActor
    {
        readonly Directions Direction;
    }
}
