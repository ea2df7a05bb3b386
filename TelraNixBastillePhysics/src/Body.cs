using System;
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille.Physics
{
    /// <summary>
    /// What dynamic and kinematic bodies share: a hitbox, a velocity in sub-pixels per frame, the
    /// sectors the body is in, and the events through which it tells its owner what happened to
    /// it. The owner keeps itself in Tag.
    /// </summary>
    public abstract class Body
    {
        public static int PalmSizeSubPx { get; set; }
        public static int KGridSizeSubPx { get; set; }
        public static int PixelSizeSubPx { get; set; }

        /// <summary>
        /// Raised for each collidable body this one overlaps after a frame's clipping: (this, other).
        /// </summary>
        public event Action<Body, Body> Intersected;

        /// <summary>
        /// Raised on each bounds check while the body is not wholly inside the room.
        /// </summary>
        public event RoomBoundsEventHandler LeavingRoom;

        protected Body(bool alwaysIgnoreClipping, bool alwaysIgnoreIntersections)
        {
            AlwaysIgnoreClipping = alwaysIgnoreClipping;
            AlwaysIgnoreIntersections = alwaysIgnoreIntersections;
            FeetDirection = Directions.Down;
            SectorIDs = new SectorIDSet();
            // A body starts one K-grid in half size, a whole room cell across.
            Hitbox = new Hitbox(new Palms(KGridSizeSubPx / PalmSizeSubPx, KGridSizeSubPx / PalmSizeSubPx));
        }

        public string Name { get; set; }
        public object Tag { get; set; }
        public Hitbox Hitbox { get; private set; }
        public SectorIDSet SectorIDs { get; private set; }
        public CollisionService CollisionProvider { get; set; }
        public Directions FeetDirection { get; set; }

        public bool AlwaysIgnoreClipping { get; private set; }
        public bool AlwaysIgnoreIntersections { get; private set; }
        public bool SuspendIntersectionDetection { get; set; }
        public bool IgnoreIntersections { get { return AlwaysIgnoreIntersections || SuspendIntersectionDetection; } }
        public bool IgnoreSwitches { get; set; }
        public bool CannotBeSupported { get; set; }
        public bool IsExpired { get; private set; }

        public int VelocityX { get; set; }
        public int VelocityY { get; set; }

        public PointSubPx PositionSubPx { get { return Hitbox.PositionSubPx; } }
        public PointSubPx CenterPoint { get { return Hitbox.PositionSubPx; } }
        public Vector2 MovementSinceLastFrame { get { return Hitbox.MovementSinceLastFrame; } }

        public virtual bool IsSupported { get { return false; } }
        public virtual bool Stationary { get { return false; } }

        /// <summary>
        /// Sets the half width and half height, keeping the body where it is.
        /// </summary>
        public void SetDimensions(Palms halfSize)
        {
            Hitbox hitbox = new Hitbox(halfSize);
            hitbox.WarpTo(Hitbox.PositionSubPx);
            hitbox.OffsetProvider = Hitbox.OffsetProvider;
            hitbox.FrameBegin();
            Hitbox = hitbox;
        }

        /// <summary>
        /// Centres the body in K-grid units from the cell (two K-grids a cell) plus kOffset, then
        /// moves it by pxOffset.
        /// </summary>
        public virtual void Spawn(RoomLocation pos, KLocation kOffset, PointSubPx pxOffset)
        {
            var newX = (pos.X * 2 + kOffset.X) * KGridSizeSubPx;
            var newY = (pos.Y * 2 + kOffset.Y) * KGridSizeSubPx;
            this.Hitbox.WarpTo(new PointSubPx(newX + pxOffset.X, newY + pxOffset.Y));
            this.Hitbox.FrameBegin();
        }

        /// <summary>
        /// The body is taken out of the physics at the start of the next frame.
        /// </summary>
        public void Destroy()
        {
            IsExpired = true;
        }

        internal virtual void UpdateGravity()
        {
        }

        internal virtual void MoveWithVelocity(MovementAxis axis)
        {
            if (axis == MovementAxis.X)
                this.Hitbox.Move(new PointSubPx(VelocityX, 0));
            else
                this.Hitbox.Move(new PointSubPx(0, VelocityY));
        }

        internal void StorePositionsAtStartOfFrame()
        {
            this.Hitbox.FrameBegin();
        }

        internal void OnAfterAddedToPhysics()
        {
            // Where the body was added is where its first frame's movement is measured from.
            this.Hitbox.FrameBegin();
        }

        /// <summary>
        /// Nothing is left over from a frame for these bodies; kinematic moves end in
        /// CheckForReachedTargets and dynamic ones in the next UpdateGravity.
        /// </summary>
        internal void FrameEnd()
        {
        }

        /// <summary>
        /// Compares the hitbox with the room, 0 to maxSubPx on both axes. A body not wholly inside
        /// raises LeavingRoom with the side it crosses, Left and Right before Up and Down.
        /// </summary>
        internal void CheckWithinRoomBounds(PointSubPx maxSubPx)
        {
            Rectangle r = this.Hitbox.Rect;
            Directions side = Directions.None;
            if (r.Left < 0) side = Directions.Left;
            else if (r.Right > maxSubPx.X) side = Directions.Right;
            else if (r.Top < 0) side = Directions.Up;
            else if (r.Bottom > maxSubPx.Y) side = Directions.Down;
            if (side == Directions.None) return;

            bool completelyOut = r.Right <= 0 || r.Left >= maxSubPx.X || r.Bottom <= 0 || r.Top >= maxSubPx.Y;
            if (LeavingRoom != null)
                LeavingRoom(this, completelyOut ? RoomBoundsState.CompletelyLeftRoom : RoomBoundsState.PartiallyLeavingRoom, side);
        }

        internal void OnIntersection(Body other)
        {
            if (Intersected != null)
                Intersected(this, other);
        }

        /// <summary>
        /// Standing means the feet edge lies on the facing edge of the wall, overlapping it along
        /// that edge. Expired walls hold nothing up.
        /// </summary>
        internal bool IsStandingOn(KinematicBody wall)
        {
            if (wall.IsExpired) return false;
            Rectangle me = this.Hitbox.Rect;
            Rectangle w = wall.Hitbox.Rect;
            switch (FeetDirection)
            {
                case Directions.Down: return me.Bottom == w.Top && me.Left < w.Right && me.Right > w.Left;
                case Directions.Up: return me.Top == w.Bottom && me.Left < w.Right && me.Right > w.Left;
                case Directions.Left: return me.Left == w.Right && me.Top < w.Bottom && me.Bottom > w.Top;
                case Directions.Right: return me.Right == w.Left && me.Top < w.Bottom && me.Bottom > w.Top;
                default: return false;
            }
        }

        /// <summary>
        /// A wall supports the body when it clips it and the body stands on it; a wall that is
        /// itself moving away in the feet direction supports it only as a falling object.
        /// </summary>
        public BodySupportStates GetSupportedStatus(KinematicBody wall)
        {
            if (!wall.Clipper.Clips(this) || !IsStandingOn(wall))
                return BodySupportStates.Unsupported;

            Vector2 away = FeetDirection.ToVector2();
            if (away.X * wall.VelocityX + away.Y * wall.VelocityY > 0)
                return BodySupportStates.SupportedByFallingObject;
            return BodySupportStates.FullySupported;
        }

        public static bool CollidesWithDynamic(DynamicBody dynamicBody, Body other)
        {
            return !ReferenceEquals(dynamicBody, other) && !other.IsExpired &&
                   dynamicBody.Hitbox.Rect.Intersects(other.Hitbox.Rect);
        }

        /// <summary>
        /// The edge of the dynamic body that leads on the axis, by its movement this frame relative
        /// to the wall's; None when they moved alike.
        /// </summary>
        public static Directions GetClippingEdgeByRelativeMovement(DynamicBody dynamicBody, KinematicBody wall, MovementAxis axis)
        {
            Vector2 relative = dynamicBody.MovementSinceLastFrame - wall.MovementSinceLastFrame;
            float delta = axis == MovementAxis.X ? relative.X : relative.Y;
            if (delta > 0) return axis == MovementAxis.X ? Directions.Right : Directions.Down;
            if (delta < 0) return axis == MovementAxis.X ? Directions.Left : Directions.Up;
            return Directions.None;
        }

        public override string ToString()
        {
            return (Name ?? GetType().Name) + " " + Hitbox;
        }
    }
}
