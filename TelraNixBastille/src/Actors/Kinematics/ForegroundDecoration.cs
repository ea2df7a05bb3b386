/*
 * Builds a free-moving kinematic doodad drawn on the Doodads layer, whose frame and spawn pinning
 * come from the level ThingDef's StyleIndex. It ignores switches and clips against all body types.
 */
using TelraNix.Bastille.Actors.Logically;
using TelraNix.Bastille.Graphics;
using TelraNix.Bastille.LevelData;
using TelraNix.Bastille.Physics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace TelraNix.Bastille.Actors.Kinematics
{
    class ForegroundDecoration : KinematicActor
    {
        public ForegroundDecoration(LevelData.ThingDef thingDef, TileSets tileSet)
            : base(KinematicMovingTypes.MovingFree, skipJump: true, clipMode: ClippingModes.ClipsAllBodyTypes, tileSet: tileSet)
        {
            Body.IgnoreSwitches = true;
            // A StyleIndex of 2, for example, passes 4 + 2 = 6 as the first frame argument.
            Sprite.Animation = AnimFactory.CreateSingle(this.MyTileSet, 4 + thingDef.StyleIndex, 3);
            Sprite.Layer = SpriteLayers.Doodads;

            // Any StyleIndex other than 0 or 1 leaves PinnedOnSpawn and FeetDirection at the base
            // class defaults.
            if (thingDef.StyleIndex == 0)
            {
                KinematicBody.PinnedOnSpawn = true;
                KinematicBody.FeetDirection = Directions.North;
            }
            else if (thingDef.StyleIndex == 1)
            {
                KinematicBody.PinnedOnSpawn = true;
                KinematicBody.FeetDirection = Directions.South;
            }
        }
    }
}
