using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using TelraNix;
using TelraNix.Bastille;
using TelraNix.Bastille.Physics.Dynamics;
using TelraNix.Bastille.Physics;
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille.Physics
{
    public partial class DynamicBody : Body
    {
        #region Events

        /// <summary>
        /// Raised only for wall zoomers that were supported last frame, find no floor now, and
        /// whose old surface still exists and still clips dynamic bodies.
        /// </summary>
        public event ClipEventHandler LostSupportingFloor;

        public bool AffectedByGravity;

        #endregion

        #region Authored status

        public bool IsWallZoomer;
        public bool Bounces;

        public DynamicBody(bool alwaysIgnoreClipping, bool alwaysIgnoreIntersections)
            : base(alwaysIgnoreClipping, alwaysIgnoreIntersections)
        {
        }

        #endregion

        private KinematicBody _supportingBody;

        /// <summary>
        /// Indicates that the object is supported by standing on a KinematicBody.
        /// </summary>
        public override bool IsSupported { get { return SupportingBody != null; } }

        public bool WasSupportedLastFrame { get { return SupportingBodyLastFrame != null; } }

        public void ClearSupportingBody()
        {
            this.SupportingBody = null;
        }

        protected virtual void _supportingBody_SurfaceStatusChanged(object sender, EventArgs e)
        {
            // If the surface still clips this body after its status changes, it is bumped from
            // below with a movement of 1, so it reacts as if the body were standing on it.
            if (this.IsSupported && this.SupportingBody.Clipper.Clips(this))
                this.SupportingBody.OnBump(this, Directions.Down, MovementTypes.StateChange, 1);
        }

        public KinematicBody SupportingBodyLastFrame { get; private set; }

        /// <summary>
        /// Changing the support moves the SurfaceStatusChanged, Rotated and ReachedTarget handlers
        /// to the new body, so only the current support can notify this one. The early return keeps
        /// a handler from being attached twice.
        /// </summary>
        public KinematicBody SupportingBody
        {
            get { return this._supportingBody; }
            private set
            {
                if (_supportingBody == value)
                    return;
                if (_supportingBody != null)
                {
                    _supportingBody.SurfaceStatusChanged -= _supportingBody_SurfaceStatusChanged;
                    _supportingBody.Rotated -= _supportingBody_Rotated;
                    _supportingBody.ReachedTarget -= _supportingBody_ReachedTarget;
                }

                if (value != null)
                {
                    value.SurfaceStatusChanged += _supportingBody_SurfaceStatusChanged;
                    value.Rotated += _supportingBody_Rotated;
                    value.ReachedTarget += _supportingBody_ReachedTarget;
                }
                _supportingBody = value;
                // While supported, the hitbox stores its position relative to the support, so the
                // body rides along as the support moves. The hitbox rebases itself on the switch,
                // so the world position does not jump.
                this.Hitbox.OffsetProvider = value;
            }
        }

        void _supportingBody_ReachedTarget(object sender, KinematicMovedEventArgs ea)
        {
            // A platform moving up faster than 256 stops under a body whose feet point down. The
            // body is launched up at twice the platform speed and let go, e.g. 300 becomes at
            // least 600 upward, capped by MaxVelocity.
            if (this.FeetDirection == Directions.Down && ea.Direction == Directions.Up && ea.Speed > 256)
            // This code is for when players jump up and land on a relocating platform
            {
                this.SetMinSpeed(Directions.Up, ea.Speed * 2);
                this.SupportingBody = null;
                return;
            }
        }

        void _supportingBody_Rotated(RotationDirections rotation, int speed, bool ignoreKinematics)
        {
            // The rotation is turned into a direction relative to this body's feet. Nudge keeps
            // only one pending value per axis, so repeated rotations in one frame do not add up.
            var d = rotation.GetDirectionFromFeetOrientation(this.FeetDirection);
            Nudge(d, speed);
        }

        /// <summary>
        /// Call this method any time you think the object may have stepped off its supporting body, or been separated from it. 
        /// This will reconfigure the gravitational status of the object.
        /// </summary>
        public void CheckSupportingBodyStatus()
        {
            // Brutal logic to just rip supports free if they arrive

            if (this.CannotBeSupported)
            {
                this.SupportingBody = null;
            }

            // Bodies that ignore intersections or have clipping suspended never look for a new
            // floor. A body that cannot be supported has still lost its support above.
            if (this.AlwaysIgnoreIntersections || this.SuspendClipping)
                return;

            // Currently supported by a surface.
            if (this.IsSupported)
            {
                // Supported by a surface that no longer clips dynamic bodies.
                if (!this.SupportingBody.Clipper.ClipsDynamics)
                    this.SupportingBody = null;
                // Not standing on a supported surface??
                else if (!IsStandingOn(SupportingBody))
                    this.ClearSupportingBody(); // Stop supporting.
            }

            // Not supported.
            if (this.SupportingBody == null)
            {
                if (this.CannotBeSupported)
                    return; // Can't be supported, nothing to do.

                // Try to UNSTICK IF NECESSARY
                KinematicBody floor = this.CollisionProvider.FindSupportingFloor(this);
                if (floor != null)
                {
                    // Clipping to the floor that was found may attach it again as the support.
                    this.ClipToEdge(floor, this.FeetDirection);
                }
                else if (this.WasSupportedLastFrame && this.IsWallZoomer)
                {
                    // If the old surface expired or stopped clipping dynamic bodies, the body only
                    // stops horizontally. LostSupportingFloor is not raised in that case.
                    if (this.SupportingBodyLastFrame.IsExpired || !this.SupportingBodyLastFrame.Clipper.ClipsDynamics)
                    {
                        // The surface we were supported by just turned into a nonsurface.
                        this.Halt(MovementAxis.X);
                        return;
                    }

                    // LOST SUPPORTING SURFACE! Nothing to cling to, we're falling.
                    if (LostSupportingFloor != null)
                        LostSupportingFloor(this, this.SupportingBodyLastFrame, this.FeetDirection);
                }
            }
        }

        public float GetWalkAccelerationForFloor()
        {
            if (this.IsSupported)
            {
                // Ice gives a quarter of the normal walk acceleration. Any other surface, or no
                // support at all, gives 1.
                if (this.SupportingBody.SurfaceFriction == FrictionLevels.Ice)
                    return 1 / 4f;
            }

            return 1;
        }

        /// <summary>
        /// Use this method to halt a body's movement on a surface according to the surface's friction.
        /// </summary>
        /// <param name="axis"></param>
        public void ApplySurfaceFriction(MovementAxis axis)
        {
            // The body must be supported, and FrictionCoeff must lie between 0 and 1 or
            // ApplyFriction throws.
            this.ApplyFriction(axis, this.SupportingBody.FrictionCoeff);
        }

        #region Clipping events

        public event ClipEventHandler BeforeClip;

        public event ClipEventHandler AfterClip;

        public event SquishResolveEventHandler AfterSquish;

        #endregion

        public bool SuspendClipping { get; set; }
        public bool IsClippingEnabled
        {
            get
            {
                return SuspendClipping == false && this.AlwaysIgnoreClipping == false;
            }
        }

        /// <summary>
        /// Indicates whether or not a body is in the clip process currently.
        /// </summary>
        internal bool IsInClipProcess { get { return this._clipTimer.IsZero == false; } }

        /// <summary>
        /// Distinct clips build up over consecutive clipped frames. UpdateGravity counts them for
        /// squish detection and clears them after the first frame with no clip.
        /// </summary>
        internal void StoreClipOperation(ClipOperation clip)
        {
            // Don't store the same clip operation twice.
            // Otherwise there can be cases where the edge the body is standing on gets cut twice
            // and if there's velocity in the x direction, the body will actually lose Y velocity.
            foreach (var existingClipOperation in _consecutiveClipOperations)
            {
                if (existingClipOperation.ClipEdge == clip.ClipEdge)
                    return;
            }

            this._hasClippedThisFrame = true;
            this._consecutiveClipOperations.Add(clip);
            this._clipTimer.Start();
        }

        private List<ClipOperation> _consecutiveClipOperations = new List<ClipOperation>();
        private bool _hasClippedThisFrame;
        /// <summary>
        /// IsInClipProcess reads this timer. It is restarted on every stored clip and ticked once
        /// per UpdateGravity.
        /// </summary>
        private Timer _clipTimer = new Timer(2);

        /// <summary>
        /// Call this method to clip the body to the edge of the provided surface.
        /// </summary>
        /// <param name="wall"></param>
        /// <param name="myEdge"></param>
        public void ClipToEdge(KinematicBody wall, Directions myEdge)
        {
            // Expired walls are skipped completely, and no clip events are raised for them.
            if (wall.IsExpired)
                return;

            if (BeforeClip != null)
                BeforeClip(this, wall, myEdge);

            // The speed is read before the clip and the velocity changes, so OnBump gets the speed
            // the body hit with, not the corrected one.
            int movement = myEdge.GetAxis() == MovementAxis.X ? this.VelocityX : this.VelocityY;

            movement = Math.Abs(movement);

            // The position is snapped first and the velocities are fixed afterwards. Only the axis
            // of myEdge is moved.
            this.Hitbox.Clip(myEdge, wall.Hitbox.Rect);

            switch (myEdge)
            {
                case Directions.Left:

                    if (this.Bounces)
                        this.Bounce(MovementAxis.X);
                    else
                        this.SetMinSpeed(Directions.Left, -wall.VelocityX);
                    // After this case VelocityX is at least wall.VelocityX. For example, a wall
                    // moving right at 100 leaves the body moving right at 100 or more, so it is
                    // carried along instead of sinking into the wall.
                    this.SetMaxSpeed(Directions.Right, wall.VelocityX);
                    break;

                case Directions.Right:

                    if (this.Bounces)
                        this.Bounce(MovementAxis.X);
                    else
                        this.SetMinSpeed(Directions.Right, wall.VelocityX);
                    // After this case VelocityX is at most wall.VelocityX, the mirror of the Left
                    // case.
                    this.SetMaxSpeed(Directions.Left, -wall.VelocityX);
                    break;

                case Directions.Up:

                    if (this.Bounces)
                        this.Bounce(MovementAxis.Y);
                    else
                        this.SetMinSpeed(Directions.Up, -wall.VelocityY);
                    // After this case VelocityY is at least wall.VelocityY.
                    this.SetMaxSpeed(Directions.Down, wall.VelocityY);
                    break;

                case Directions.Down:

                    if (this.Bounces)
                        this.Bounce(MovementAxis.Y);
                    else
                        this.SetMinSpeed(Directions.Down, wall.VelocityY);
                    // After this case VelocityY is at most wall.VelocityY, so a floor that moves
                    // up carries the body up with it.
                    this.SetMaxSpeed(Directions.Up, -wall.VelocityY);
                    break;

                // Any other edge, None included, throws after BeforeClip has already fired and the
                // hitbox has already been passed to Clip.
                default: throw new ArgumentException("Attempted to clip with edge " + myEdge);
            }

            bool attachToSurface = false;

            // A non-bouncing body under gravity attaches only to a floor under its feet. Wall
            // zoomers attach on any of the four edges.
            if (!this.Bounces && this.AffectedByGravity == true && Directions.Down == myEdge)
            {
                attachToSurface = true;
            }
            else if (this.IsWallZoomer)
            {
                // Attaches to walls on all 4 sides
                attachToSurface = true;
            }

            // Jumping prevents clipping hard.
            if (this.VelocityY < -256 && this.IsWallZoomer == false)
            {
                attachToSurface = false;
            }

            if (attachToSurface)
            {
                // Velocity on the clip axis is cleared before the wall becomes the support.
                this.Halt(myEdge.GetAxis());
                this.SupportingBody = wall;
            }

            if (AfterClip != null)
                AfterClip(this, wall, myEdge);

            // The wall is bumped last, after AfterClip, with the speed from before the clip.
            wall.OnBump(this, myEdge, MovementTypes.DynamicClip, movement);
        }

        public override void Spawn(RoomLocation pos, KLocation kOffset, PointSubPx pxOffset)
        {
            // Each room cell spans two K-grid units, e.g. pos.X 3 with kOffset.X 1 gives 7 *
            // KGridSizeSubPx before pxOffset is added.
            var newX = (pos.X * 2 + kOffset.X) * KGridSizeSubPx;
            var newY = (pos.Y * 2 + kOffset.Y) * KGridSizeSubPx;
            this.Hitbox.WarpTo(new PointSubPx(newX + pxOffset.X, newY + pxOffset.Y));
        }
    }
}
