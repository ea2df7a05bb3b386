/*
 * Decorative, intangible background actor whose style index selects both a tile-set cell from
 * Coords and a rotation from Rotations. Both arrays are read at the same index, so they must keep
 * the same length and stay in step. Several styles share one cell and differ only in rotation,
 * which gives up to four orientations from a single tile.
 */
using System.Linq;
using TelraNix.Bastille.Physics;
using TelraNix.Bastille.LevelData;

namespace TelraNix.Bastille.Actors.Kinematics
{
    /// <summary>
    /// Nonfunctional background sprites based on an index.  Used for decorating the background.
    /// </summary>
    internal class BackgroundShapes : KinematicActor
    {
        #region Static

        /// <summary>
        /// There are eleven entries for styles 0 to 10. Style 0 uses (3,2), styles 1–4 use (4,2),
        /// styles 5–8 use (5,2), and styles 9–10 use (3,3).
        /// </summary>
        static Microsoft.Xna.Framework.Point[] Coords = new Microsoft.Xna.Framework.Point[]{ new Microsoft.Xna.Framework.Point(3,2),
                             new Microsoft.Xna.Framework.Point(4,2),
                             new Microsoft.Xna.Framework.Point(4,2),
                             new Microsoft.Xna.Framework.Point(4,2),
                             new Microsoft.Xna.Framework.Point(4,2),
                             new Microsoft.Xna.Framework.Point(5,2),
                             new Microsoft.Xna.Framework.Point(5,2),
                             new Microsoft.Xna.Framework.Point(5,2),
                             new Microsoft.Xna.Framework.Point(5,2),
                             new Microsoft.Xna.Framework.Point(3,3),
                             new Microsoft.Xna.Framework.Point(3,3) };

        /// <summary>
        /// For example, style 2 draws cell (4,2) rotated Left, and style 7 draws (5,2) rotated Up.
        /// </summary>
        static Directions[] Rotations = new Directions[] {  Directions.Down,
                               Directions.Down,
                               Directions.Left,
                               Directions.Up,
                               Directions.Right,
                               Directions.Down,
                               Directions.Left,
                               Directions.Up,
                               Directions.Right,
                               Directions.Down,
                               Directions.Left};

        #endregion

        public BackgroundShapes(ThingDef thingDef, TileSets tileSet)
            : base(KinematicMovingTypes.Stationary, true, ClippingModes.IntangibleToAll, tileSet)
        {
            Sprite.Layer = SpriteLayers.BackgroundShapes;
            int i = thingDef.StyleIndex; // i is a value from 0 - 10
            var fillCoord = Coords[i];
            var rotation = Rotations[i];

            // The offset passed here equals the parameter's default, so frames get a zero offset.
            Sprite.Animation = AnimFactory.CreateSingle(tileSet, fillCoord.X, fillCoord.Y, default(PointPx));
            Sprite.Rotator.Set(rotation);
        }
    }
}
