/*
 * Declares RoomRevealEventHandler, a delegate taking a MapPosition and a DiscoveryStates value and
 * returning nothing, and an enum of five wall border tile shapes.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using TelraNix.Bastille.LevelData;
using XnaSize = Microsoft.Xna.Framework.Point;
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille.WorldMap.Decorative
{
    internal delegate void RoomRevealEventHandler(MapPosition pos, DiscoveryStates state);

    /// <summary>
    /// Represents a border tile on a wall.
    /// </summary>
    enum WallBorderTiles
    {
        Full,

        Terminal,

        Straight,

        Corner,

        Tri
    }
}
