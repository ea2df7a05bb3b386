/*
 * Holds a body's axis-aligned box as a raw sub-pixel centre plus an optional offset provider's
 * position. Every public position and the Rect are the raw centre plus that offset, so a box
 * attached to a moving provider moves with it without its raw value changing. Switching providers
 * rebases the raw value so the world position stays put. FrameBegin snapshots the position for
 * MovementSinceLastFrame, which GetCollidingEdge uses to decide which edge was crossed. Clip then
 * snaps an edge flush against a wall's rectangle.
 */
using System;
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille.Physics
{
    public class Hitbox
    {
        /// <summary>
        /// World centre recorded at the last FrameBegin.
        /// </summary>
        private PointSubPx _prevPositionSubPx;
        /// <summary>
        /// Centre relative to the offset provider, or the world centre when there is none.
        /// </summary>
        private PointSubPx _positionSubPxRaw;
        private IOffsetProvider _offsetProvider;

        /// <summary>
        /// Full sizes are twice the halves, so they are always even.
        /// </summary>
        public int WidthSubpixel { get { return this.HalfWidthSubPx * 2; } }

        public int HeightSubpixel { get { return this.HalfHeightSubPx * 2; } }

        /// <summary>
        /// The half width of the body.  
        /// </summary>
        public readonly int HalfWidthSubPx = Body.KGridSizeSubPx;

        /// <summary>
        /// The half height of the body.  
        /// </summary>
        public readonly int HalfHeightSubPx = Body.KGridSizeSubPx;

        /// <summary>
        /// Half sizes given in palms replace the field defaults, converted to sub-pixels.
        /// </summary>
        public Hitbox(Palms halfSize)
        {
            _positionSubPxRaw = new PointSubPx(-10000, -10000);
            HalfWidthSubPx = halfSize.X * Body.PalmSizeSubPx;
            HalfHeightSubPx = halfSize.Y * Body.PalmSizeSubPx;
        }

        /// <summary>
        /// Rect recorded at the last FrameBegin.
        /// </summary>
        public Rectangle _prevRect { get; private set; }

        public IOffsetProvider OffsetProvider
        {
            get { return _offsetProvider; }
            set
            {
                // Setting the same provider again must not rebase, or the position would be
                // shifted twice.
                if (value == _offsetProvider)
                    return;

                // Converts raw to world using the old offset, then to the new provider's frame.
                // Raw 100 with the old offset 40 is world 140; with a new offset of 10, raw
                // becomes 130 and the world position is still 140.
                if (_offsetProvider != null)
                    this._positionSubPxRaw += this.OffsetProvider.PositionSubPx;

                _offsetProvider = value;

                if (value != null)
                    this._positionSubPxRaw -= this.OffsetProvider.PositionSubPx;
            }
        }

        /// <summary>
        /// Gets the position of the body computed in palms.
        /// </summary>
        public Palms WorldPosition
        {
            get
            {
                // Integer division truncates toward zero, so small negative coordinates land in
                // palm 0 along with small positive ones.
                var offsetSubPx = this.OffsetProvider == null ? new PointSubPx(0, 0) : this.OffsetProvider.PositionSubPx;
                var worldX = this._positionSubPxRaw.X + offsetSubPx.X;
                var worldY = this._positionSubPxRaw.Y + offsetSubPx.Y;
                return new Palms(worldX / Body.PalmSizeSubPx, worldY / Body.PalmSizeSubPx);
            }
        }

        /// <summary>
        /// Gets the position of the body to pixel precision.  This is used mostly for on-screen rendering.
        /// </summary>
        public PointPx ScreenPositionPx
        {
            get
            {
                // Same world sum as WorldPosition, truncated to whole pixels.
                var offsetSubPx = this.OffsetProvider == null ? new PointSubPx(0, 0) : this.OffsetProvider.PositionSubPx;
                var worldX = this._positionSubPxRaw.X + offsetSubPx.X;
                var worldY = this._positionSubPxRaw.Y + offsetSubPx.Y;
                return new PointPx(worldX / Body.PixelSizeSubPx, worldY / Body.PixelSizeSubPx);
            }
        }

        public PointSubPx PositionSubPx
        {
            get
            {
                // This is the box's centre, not its top-left corner.
                var offsetSubPx = this.OffsetProvider == null ? new PointSubPx(0, 0) : this.OffsetProvider.PositionSubPx;
                var worldX = this._positionSubPxRaw.X + offsetSubPx.X;
                var worldY = this._positionSubPxRaw.Y + offsetSubPx.Y;
                return new PointSubPx(worldX, worldY);
            }
        }

        /// <summary>
        /// Gets the movement rectangle of the body measured in subpixels.
        /// </summary>
        public Rectangle Rect
        {
            get
            {
                var offsetSubPx = this.OffsetProvider == null ? new PointSubPx(0, 0) : this.OffsetProvider.PositionSubPx;
                var worldX = this._positionSubPxRaw.X + offsetSubPx.X;
                var worldY = this._positionSubPxRaw.Y + offsetSubPx.Y;
                // The rectangle is centred on the world position, with width and height twice the
                // halves.
                return new Rectangle(worldX - HalfWidthSubPx, worldY - HalfHeightSubPx, HalfWidthSubPx * 2, HalfHeightSubPx * 2);
            }
        }

        public void WarpTo(PointSubPx p)
        {
            // Clearing the provider first leaves raw equal to world, so p is stored as a world
            // position.
            this.OffsetProvider = null;
            this._positionSubPxRaw = new PointSubPx(p.X, p.Y);
        }

        /// <summary>
        /// Clips the hitbox to one of the subpx edges of the provided rectangle.  Does not support diagonal clipping.
        /// </summary>
        /// <param name="myEdge"></param>
        /// <param name="r"></param>
        internal void Clip(Directions myEdge, Rectangle r)
        {
            // Places the centre half a size beyond the wall edge, then subtracts the provider
            // offset to store it as raw. Example: r.Right 1000, half width 64, no provider gives a
            // centre at 1064, with the left edge flush at 1000. Only one axis changes, and other
            // values change nothing.
            switch (myEdge)
            {
                case Directions.Left:
                    {
                        var clippedPosition = r.Right + this.HalfWidthSubPx - (this.OffsetProvider != null ? this.OffsetProvider.PositionSubPx.X : 0);
                        this._positionSubPxRaw = new PointSubPx(clippedPosition, this._positionSubPxRaw.Y);
                        break;
                    }
                case Directions.Right:
                    {
                        var clippedPosition = r.Left - this.HalfWidthSubPx - (this.OffsetProvider != null ? this.OffsetProvider.PositionSubPx.X : 0);
                        this._positionSubPxRaw = new PointSubPx(clippedPosition, this._positionSubPxRaw.Y);
                        break;
                    }
                case Directions.Down:
                    {
                        var clippedPosition = r.Top - this.HalfHeightSubPx - (this.OffsetProvider != null ? this.OffsetProvider.PositionSubPx.Y : 0);
                        this._positionSubPxRaw = new PointSubPx(this._positionSubPxRaw.X, clippedPosition);
                        break;
                    }
                case Directions.Up:
                    {
                        var clippedPosition = r.Bottom + this.HalfHeightSubPx - (this.OffsetProvider != null ? this.OffsetProvider.PositionSubPx.Y : 0);
                        this._positionSubPxRaw = new PointSubPx(this._positionSubPxRaw.X, clippedPosition);
                        break;
                    }
            }
        }

        internal void Move(PointSubPx delta)
        {
            // Only the raw value moves, so the offset from a provider is unaffected.
            _positionSubPxRaw += delta;
        }

        public void FrameBegin()
        {
            // Call at the start of each frame, before any movement, so MovementSinceLastFrame
            // measures this frame only.
            this._prevPositionSubPx = this.PositionSubPx;
            this._prevRect = this.Rect;
        }

        /// <summary>
        /// World delta, which also includes any motion of the offset provider.
        /// </summary>
        internal Vector2 MovementSinceLastFrame { get { return new Vector2(this.PositionSubPx.X - _prevPositionSubPx.X, this.PositionSubPx.Y - _prevPositionSubPx.Y); } }

        /// <summary>
        /// Call this method to compute which corners are inside of the body's hitbox surface.
        /// </summary>
        /// <param name="corners"></param>
        /// <param name="wall"></param>
        public void CheckCornerCollisions(KinematicBody[] corners, KinematicBody wall)
        {
            // The eight probes are laid out as 0 1 2 across the top, 3 and 4 at mid-left and
            // mid-right, and 5 6 7 across the bottom. The first wall to claim a slot keeps it, and
            // the array needs at least eight entries.
            var wallRect = wall.Hitbox.Rect;

            if (corners[0] == null && wallRect.Contains(new Point(this.Rect.Left, this.Rect.Top)))
                corners[0] = wall;

            if (corners[1] == null && wallRect.Contains(new Point(this.PositionSubPx.X, this.Rect.Top)))
                corners[1] = wall;

            // Rectangle.Contains excludes the wall's right and bottom edges but includes its left
            // and top. Rect.Right lies just outside this box, so a wall touching on the right
            // still counts.
            if (corners[2] == null && wallRect.Contains(new Point(this.Rect.Right, this.Rect.Top)))
                corners[2] = wall;

            if (corners[3] == null && wallRect.Contains(new Point(this.Rect.Left, this.PositionSubPx.Y)))
                corners[3] = wall;

            if (corners[4] == null && wallRect.Contains(new Point(this.Rect.Right, this.PositionSubPx.Y)))
                corners[4] = wall;

            if (corners[5] == null && wallRect.Contains(new Point(this.Rect.Left, this.Rect.Bottom)))
                corners[5] = wall;

            if (corners[6] == null && wallRect.Contains(new Point(this.PositionSubPx.X, this.Rect.Bottom)))
                corners[6] = wall;

            if (corners[7] == null && wallRect.Contains(new Point(this.Rect.Right, this.Rect.Bottom)))
                corners[7] = wall;
        }

        /// <summary>
        /// Call this method to get the edge of theis body that would be clipped by an incoming body.
        /// </summary>
        /// <param name="w"></param>
        /// <param name="axis"></param>
        /// <returns></returns>
        public Directions GetCollidingEdge(Hitbox w, MovementAxis axis)
        {
            // Boxes that only touch give a zero-size intersection and report no edge.
            var intersect = Rectangle.Intersect(w.Rect, this.Rect);
            if (intersect.Width == 0 || intersect.Height == 0)
                return Directions.None;

            var thisTravel = this.MovementSinceLastFrame;
            var wallTravel = w.MovementSinceLastFrame;

            // Travel relative to the wall, so two boxes moving together see no collision.
            var relativeTravel = thisTravel - wallTravel;

            if (axis == MovementAxis.Y)
            {
                // Overlap without relative motion on this axis reports no edge.
                if (relativeTravel.Y == 0)
                    return Directions.None;

                if (relativeTravel.Y <= 0)
                {
                    // Undoes the travel. If the top was then at or below the wall's bottom, the
                    // overlap came from crossing it: top 90 after -20 travel was at 110, which is
                    // at least a bottom of 100, so Up.
                    if (this.Rect.Top - relativeTravel.Y >= w.Rect.Bottom)
                        return Directions.Up;
                    else
                        return Directions.None;
                }
                else if (relativeTravel.Y > 0)
                {
                    // Same test for downward travel against the wall's top.
                    if (this.Rect.Bottom - relativeTravel.Y <= w.Rect.Top)
                        return Directions.Down;
                    else
                        return Directions.None;
                }
            }
            else
            {
                if (relativeTravel.X == 0)
                    return Directions.None;

                // Zero was handled above, so this branch means leftward travel.
                if (relativeTravel.X <= 0)
                {
                    if (this.Rect.Left - relativeTravel.X >= w.Rect.Right)
                        return Directions.Left;
                    return Directions.None;
                }
                else if (relativeTravel.X > 0)
                {
                    if (this.Rect.Right - relativeTravel.X <= w.Rect.Left)
                        return Directions.Right;
                    return Directions.None;
                }
            }

            return Directions.None;
        }

        public override string ToString()
        {
            // Converts the rectangle to palms with truncation and appends the provider's text, or
            // "(no offset)".
            var worldRect = new Rectangle(this.Rect.X / Body.PalmSizeSubPx, this.Rect.Y / Body.PalmSizeSubPx, this.Rect.Width / Body.PalmSizeSubPx, this.Rect.Height / Body.PalmSizeSubPx);
            return worldRect.ToString() + (this._offsetProvider == null ? "(no offset)" : this._offsetProvider.ToString());
        }
    }
}
