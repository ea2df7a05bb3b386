/*
 * Decorative, intangible background actor. It takes its tile-set cell from FillCoords by the
 * definition's style index and has the base class draw that cell as a separate ornament sprite.
 */
using TelraNix.Bastille.Physics;
using TelraNix.Bastille.LevelData;

namespace TelraNix.Bastille.Actors.Kinematics
{
    /// <summary>
    /// Nonfunctional background sprites based on an index.  Used for decorating the background.
    /// </summary>
    internal class BackgroundOrnament2 : BackgroundOrnamentBase
    {
        public BackgroundOrnament2(ThingDef thingDef, TileSets tileSet)
            :
            base(thingDef, tileSet, FillCoords, true)
        {
            // Styles 4 and 6 use the same cells as styles 3 and 5, (4,5) and (4,6), but mirrored,
            // which gives facing-left and facing-right variants of one tile.
            if (thingDef.StyleIndex == 4 || thingDef.StyleIndex == 6)
            {
                Ornament.MirrorHorizontally = true;
            }

        }

        #region Static

        /// <summary>
        /// The array is indexed by StyleIndex, so valid styles are 0 to 6.
        /// </summary>
        static Microsoft.Xna.Framework.Point[] FillCoords = new Microsoft.Xna.Framework.Point[]{ new Microsoft.Xna.Framework.Point(3,5),
                             new Microsoft.Xna.Framework.Point(3,6),
                             new Microsoft.Xna.Framework.Point(3,7),
                             new Microsoft.Xna.Framework.Point(4,5),
                             new Microsoft.Xna.Framework.Point(4,5),
                             new Microsoft.Xna.Framework.Point(4,6),
                             new Microsoft.Xna.Framework.Point(4,6) };

        #endregion

    }
}
