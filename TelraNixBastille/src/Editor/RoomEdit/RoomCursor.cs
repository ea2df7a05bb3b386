/*
 * Holds the edited cell as a RoomLocation bounded by the size SetRoom takes from the room; Move
 * steps it and Draw outlines it in pixels.
 */
using Microsoft.Xna.Framework;
using TelraNix.Bastille.Graphics;
using TelraNix.Bastille.LevelData;

namespace TelraNix.Bastille.Editor.RoomEdit
{
    /// <summary>
    /// The cell being edited. It moves one cell at a time and stays inside the room.
    /// </summary>
    class RoomCursor
    {
        /// <summary>
        /// Draw multiplies cell coordinates by this, so cell (2, 1) starts at pixel (128, 64).
        /// </summary>
        private const int CellPx = 64;
        /// <summary>
        /// With a size of 1 by 1 before SetRoom, only cell (0, 0) can be reached.
        /// </summary>
        private int _width = 1;
        private int _height = 1;

        public RoomLocation Location { get; private set; }

        public void SetRoom(RoomDef room)
        {
            _width = room.Width;
            _height = room.Height;
            // Clamping keeps the old cell when it fits the new room: x 9 in a room 6 wide becomes
            // 5. The layer is reset to Main.
            Location = new RoomLocation(MathHelper.Clamp(Location.X, 0, _width - 1), MathHelper.Clamp(Location.Y, 0, _height - 1), RoomLayers.Main);
        }

        public void Move(Directions dir)
        {
            if (dir == Directions.None)
                return;

            RoomLocation next = Location.Offset(dir);
            // A step past an edge is dropped, not wrapped.
            if (next.X >= 0 && next.X < _width && next.Y >= 0 && next.Y < _height)
                Location = next;
        }

        public void Draw(RenderGroup rg)
        {
            int x = Location.X * CellPx;
            int y = Location.Y * CellPx;
            // Four bars 4 pixels thick, drawn just inside the top, bottom, left and right edges of
            // the cell.
            rg.DrawSolidRectangle(new Rectangle(x, y, CellPx, 4), Color.Gold, SpriteLayers.UICursor);
            rg.DrawSolidRectangle(new Rectangle(x, y + CellPx - 4, CellPx, 4), Color.Gold, SpriteLayers.UICursor);
            rg.DrawSolidRectangle(new Rectangle(x, y, 4, CellPx), Color.Gold, SpriteLayers.UICursor);
            rg.DrawSolidRectangle(new Rectangle(x + CellPx - 4, y, 4, CellPx), Color.Gold, SpriteLayers.UICursor);
        }
    }
}
