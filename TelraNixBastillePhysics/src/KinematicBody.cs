using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using TelraNix.Bastille.Physics.Kinematics;

namespace TelraNix.Bastille.Physics
{
    /// <summary>
    /// A wall, block or platform. It lives on the K-grid: a push that goes through moves it one
    /// K-grid in the push direction at the push's speed, and it raises ReachedTarget when it
    /// arrives. Dynamic bodies standing on it ride along, because it is their hitbox's offset
    /// provider.
    /// </summary>
    public class KinematicBody : Body, IOffsetProvider
    {
        public event EventHandler SurfaceStatusChanged;
        public event RotateEventHandler Rotated;
        public event KinematicMovedEventHandler ReachedTarget;
        public event BumpEventHandler Bumped;

        private readonly List<MoveOperation> _bufferedMoves = new List<MoveOperation>();
        private MoveOperation _currentMove;
        private PointSubPx _target;
        private FrictionLevels _surfaceFriction;

        /// <summary>
        /// A permanently intangible body neither clips nor intersects anything. skipJump is taken
        /// for the callers' sake: these bodies never jump, so every one skips it.
        /// </summary>
        public KinematicBody(KinematicMovingTypes movingType, bool skipJump, ClippingModes clipMode)
            : base(clipMode == ClippingModes.PermanentlyIntangible, clipMode == ClippingModes.PermanentlyIntangible)
        {
            MovingType = movingType;
            Clipper = new Clipper(clipMode);
            ForceCompass = new ForceCompass();
            ClipPriority = ClipPriorities.Normal;
        }

        public KinematicMovingTypes MovingType { get; private set; }
        public Clipper Clipper { get; private set; }
        public ForceCompass ForceCompass { get; private set; }
        public ClipPriorities ClipPriority { get; private set; }
        public bool CannotSupport { get; set; }

        /// <summary>
        /// A free-moving body that is pinned on spawn becomes MovingPinned when it is spawned.
        /// </summary>
        public bool PinnedOnSpawn { get; set; }

        public override bool Stationary { get { return MovingType == KinematicMovingTypes.Stationary; } }

        /// <summary>
        /// A change of friction is a change of the surface's status, so the bodies standing on it
        /// hear of it.
        /// </summary>
        public FrictionLevels SurfaceFriction
        {
            get { return _surfaceFriction; }
            set
            {
                if (_surfaceFriction == value) return;
                _surfaceFriction = value;
                if (SurfaceStatusChanged != null)
                    SurfaceStatusChanged(this, EventArgs.Empty);
            }
        }

        public float FrictionCoeff
        {
            get { return SurfaceFriction == FrictionLevels.Ice ? Constants.SurfaceFrictionIce : Constants.SurfaceFrictionGeneric; }
        }

        /// <summary>
        /// The K-grid cells the hitbox covers, in K-grid units, counting any cell it only partly
        /// covers.
        /// </summary>
        public Rectangle KinematicObstructionRect
        {
            get
            {
                Rectangle r = Hitbox.Rect;
                int k = KGridSizeSubPx;
                int left = FloorDiv(r.Left, k);
                int top = FloorDiv(r.Top, k);
                int right = -FloorDiv(-r.Right, k);
                int bottom = -FloorDiv(-r.Bottom, k);
                return new Rectangle(left, top, right - left, bottom - top);
            }
        }

        private static int FloorDiv(int a, int b)
        {
            return (int)Math.Floor((double)a / b);
        }

        /// <summary>
        /// Width and height in K-grids.
        /// </summary>
        public void SetAreaDimensions(int widthK, int heightK)
        {
            int palmsPerK = KGridSizeSubPx / PalmSizeSubPx;
            SetDimensions(new Palms(widthK * palmsPerK / 2, heightK * palmsPerK / 2));
        }

        public override void Spawn(RoomLocation pos, KLocation kOffset, PointSubPx pxOffset)
        {
            base.Spawn(pos, kOffset, pxOffset);
            if (PinnedOnSpawn && MovingType == KinematicMovingTypes.MovingFree)
                MovingType = KinematicMovingTypes.MovingPinned;
        }

        /// <summary>
        /// Puts the body's top left corner on the K-grid location, ending any move.
        /// </summary>
        public void WarpTo(KLocation location)
        {
            Hitbox.WarpTo(new PointSubPx(location.X * KGridSizeSubPx + Hitbox.HalfWidthSubPx,
                                         location.Y * KGridSizeSubPx + Hitbox.HalfHeightSubPx));
            Hitbox.FrameBegin();
            _currentMove = null;
            _bufferedMoves.Clear();
            VelocityX = 0;
            VelocityY = 0;
        }

        public void OnBump(Body movingBody, Directions bumpDirection, MovementTypes movementType, int speed)
        {
            if (Bumped != null)
                Bumped(movingBody, bumpDirection, movementType, speed);
        }

        /// <summary>
        /// Pushes with this body's force on the side it pushes with. If nothing blocks, this body
        /// and every body the push cascades into get the move, run at the next ExecuteBufferedMoves;
        /// a PushTest only asks. A blocked push bumps the body that blocked it. Returns whether
        /// the push went through.
        /// </summary>
        public bool TryPush(Directions direction, int speed, int acceleration, MovementTypes movementType)
        {
            PushOperation push = new PushOperation(this, direction, speed, ForceCompass[direction]);
            KinematicBody blocker = CollisionProvider.GetBlockingKinematic(push, true);
            if (blocker != null)
            {
                blocker.OnBump(this, direction, movementType, speed);
                return false;
            }
            if (movementType == MovementTypes.PushTest)
                return true;

            foreach (KinematicBody body in push.PushedBodies.Distinct())
            {
                body._bufferedMoves.Add(new MoveOperation
                {
                    Direction = direction,
                    Speed = speed,
                    Acceleration = acceleration,
                    Force = push.Force,
                    MovementType = movementType
                });
            }
            return true;
        }

        /// <summary>
        /// A body at rest starts the first move buffered this frame, toward the K-grid step in its
        /// direction; moves buffered while it is still moving are dropped. A move with
        /// acceleration starts at that speed and gains it every frame up to the move's speed.
        /// </summary>
        public void ExecuteBufferedMoves()
        {
            if (_currentMove == null && _bufferedMoves.Count > 0)
            {
                _currentMove = _bufferedMoves[0];
                Vector2 step = _currentMove.Direction.ToVector2();
                _target = PositionSubPx + new PointSubPx((int)step.X * KGridSizeSubPx, (int)step.Y * KGridSizeSubPx);
                SetSpeed(_currentMove.Acceleration > 0 ? Math.Min(_currentMove.Acceleration, _currentMove.Speed) : _currentMove.Speed);
            }
            else if (_currentMove != null && _currentMove.Acceleration > 0)
            {
                int speed = Math.Abs(VelocityX + VelocityY);
                SetSpeed(Math.Min(speed + _currentMove.Acceleration, _currentMove.Speed));
            }
            _bufferedMoves.Clear();
        }

        private void SetSpeed(int speed)
        {
            Vector2 v = _currentMove.Direction.ToVector2();
            VelocityX = (int)v.X * speed;
            VelocityY = (int)v.Y * speed;
        }

        /// <summary>
        /// A moving body never passes its target.
        /// </summary>
        internal override void MoveWithVelocity(MovementAxis axis)
        {
            if (_currentMove == null)
            {
                base.MoveWithVelocity(axis);
                return;
            }
            int velocity = axis == MovementAxis.X ? VelocityX : VelocityY;
            int remaining = axis == MovementAxis.X ? _target.X - PositionSubPx.X : _target.Y - PositionSubPx.Y;
            if (Math.Abs(velocity) > Math.Abs(remaining))
                velocity = remaining;
            Hitbox.Move(axis == MovementAxis.X ? new PointSubPx(velocity, 0) : new PointSubPx(0, velocity));
        }

        /// <summary>
        /// A body that has arrived stops and raises ReachedTarget with the move it finished.
        /// </summary>
        public void CheckForReachedTargets()
        {
            if (_currentMove == null || PositionSubPx.X != _target.X || PositionSubPx.Y != _target.Y)
                return;
            MoveOperation finished = _currentMove;
            _currentMove = null;
            VelocityX = 0;
            VelocityY = 0;
            if (ReachedTarget != null)
                ReachedTarget(this, new KinematicMovedEventArgs(finished.Direction, finished.Speed));
        }

        /// <summary>
        /// Whether a kinematic moving speed sub-pixels in the direction would run into this body:
        /// the strip it sweeps ahead of its leading edge (its own box when it is not moving
        /// forward) must overlap this one. A body already moving that way is only sped up.
        /// </summary>
        internal AreaCollisions CollidesWithMeKinematic(KinematicBody other, Directions direction, int speed, bool moveForward)
        {
            Rectangle area = other.Hitbox.Rect;
            if (moveForward)
            {
                switch (direction)
                {
                    case Directions.Right: area = new Rectangle(area.Right, area.Top, speed, area.Height); break;
                    case Directions.Left: area = new Rectangle(area.Left - speed, area.Top, speed, area.Height); break;
                    case Directions.Down: area = new Rectangle(area.Left, area.Bottom, area.Width, speed); break;
                    case Directions.Up: area = new Rectangle(area.Left, area.Top - speed, area.Width, speed); break;
                }
            }
            if (!area.Intersects(Hitbox.Rect))
                return AreaCollisions.None;

            Vector2 d = direction.ToVector2();
            if (d.X * VelocityX + d.Y * VelocityY > 0)
                return AreaCollisions.CausesAcceleration;
            return AreaCollisions.Direct;
        }

        /// <summary>
        /// This body rests on the other, as its feet direction and the other's clipping say.
        /// </summary>
        public bool IsSupportedBy(KinematicBody other)
        {
            return GetSupportedStatus(other) != BodySupportStates.Unsupported;
        }
    }
}
