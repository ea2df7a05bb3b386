/*
 * Keeps a body's velocity as integer sub-pixels per frame on X and Y, and changes it by
 * acceleration, minimum or capped speeds, friction, bounces and clamping. MoveWithVelocity then
 * moves the hitbox by each axis's velocity plus any pending nudge, and clears that nudge.
 * UpdateGravity runs each frame. It re-checks support or applies gravity, closes a run of clip
 * operations (raising AfterSquish when more than one was stored), and ticks the clip timer. Nudges
 * are kept until the next move on their axis, and the X-axis move also clears WasNudgedThisFrame.
 */
using System;
using System.Linq;
using TelraNix;
using TelraNix.Bastille;
using TelraNix.Bastille.Physics.Dynamics;
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille.Physics
{
    public partial class DynamicBody : Body
    {
        /// <summary>
        /// Per-body cap that Accelerate (with no explicit max), AdjustVelocity and SetMinSpeed
        /// clamp to on the affected axis.
        /// </summary>
        public int MaxVelocity = Constants.TerminalVelocity;

        public void WarpTo(PointSubPx p)
        {
            // Hitbox.WarpTo drops the offset provider, so p is taken as a world position.
            this.Hitbox.WarpTo(p);
            // Re-snapshots the previous position here so MovementSinceLastFrame reads zero and
            // GetCollidingEdge does not treat the warp as travel.
            this.Hitbox.FrameBegin();
        }

        #region Nudge

        /// <summary>
        /// Signed pending nudge per axis: positive is right or down, negative is left or up. It is
        /// added once to the next move on that axis and then zeroed.
        /// </summary>
        int _xSubPixelsToNudgeThisFrame, _ySubPixelsToNudgeThisFrame;

        /// <summary>
        /// Use this method to move the body 1 SubPixel after it clips, affecting it's position the subsequent frame.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="subPixels"></param>
        public void Nudge(Directions d, int subPixels)
        {
            // A negative amount means the opposite direction, so Nudge(Left, -3) acts as
            // Nudge(Right, 3).
            if (subPixels < 0)
            {
                d = d.Opposite();
                subPixels = -subPixels;
            }
            switch (d)
            {
                case Directions.Right:
                    // Nudges are not summed: only the largest pending nudge in a direction
                    // survives, so 2 then 5 to the right leaves 5.
                    if (this._xSubPixelsToNudgeThisFrame < subPixels)
                        this._xSubPixelsToNudgeThisFrame = subPixels;
                    break;

                case Directions.Down:
                    if (this._ySubPixelsToNudgeThisFrame < subPixels)
                        this._ySubPixelsToNudgeThisFrame = subPixels;
                    break;

                case Directions.Left:
                        // A nudge in one direction replaces a pending one in the opposite
                        // direction: x = 5, then Left 3 gives -3 because 5 > -3.
                        if (this._xSubPixelsToNudgeThisFrame > -subPixels)
                            this._xSubPixelsToNudgeThisFrame = -subPixels;
                        break;

                case Directions.Up:
                    if (this._ySubPixelsToNudgeThisFrame > -subPixels)
                        this._ySubPixelsToNudgeThisFrame = -subPixels;
                    break;

                // Any value other than the four directions, such as None, throws.
                default: throw new InvalidOperationException();
            }
            this.WasNudgedThisFrame = true;
        }

        public bool WasNudgedThisFrame { get; private set; }


        #endregion

        /// <summary>
        /// Returns the direction from this body toward body2 along the axis the caller passes, with
        /// deltaSubPx set to the absolute distance on that axis.
        /// </summary>
        public Directions GetOrientationWith(KinematicBody body2, out int deltaSubPx, MovementAxis axis)
        {
            var startingAxis = axis;

            var dx = Math.Abs(body2.PositionSubPx.X - this.PositionSubPx.X);
            var dy = Math.Abs(body2.PositionSubPx.Y - this.PositionSubPx.Y);

            axis = dx < dy ? MovementAxis.Y : MovementAxis.X;

            // The branch follows the axis passed in. Example: this at Y=100 and body2 at Y=40 on Y
            // gives deltaSubPx 60 and Up; equal positions give Down or Right.
            if (startingAxis == MovementAxis.Y)
            {
                deltaSubPx = dy;
                if (this.PositionSubPx.Y > body2.PositionSubPx.Y)
                    return Directions.Up;
                else
                    return Directions.Down;
            }
            else
            {
                deltaSubPx = dx;
                if (this.PositionSubPx.X > body2.PositionSubPx.X)
                    return Directions.Left;
                else
                    return Directions.Right;
            }
        }

        public void SetAutoAttach(Directions feetDirection)
        {
            // Forces a speed of at least 512 toward the feet, capped by MaxVelocity, before
            // seeking a wall.
            this.SetMinSpeed(feetDirection, 512);
            CollisionProvider.IterateToSeekWall(this, 1);
        }

        internal override void UpdateGravity()
        {
            // Supported bodies re-check their support instead of falling; only unsupported bodies
            // with AffectedByGravity gain downward speed, capped at MaxVelocity.
            if (this.IsSupported)
            {
                this.CheckSupportingBodyStatus();
            }
            else
            {
                if (this.AffectedByGravity)
                {
                    this.Accelerate(Directions.Down, Constants.GravitySubPixelsPerFrameSquared);
                }
            }

            // _hasClippedThisFrame is set by StoreClipOperation, so this block runs on the first
            // frame with no new clip and ends the run.
            if (!_hasClippedThisFrame)
            {
                // Call the squish clip event handler
                if (_consecutiveClipOperations.Count > 1 && this.AfterSquish != null)
                {
                    // Distance since the last unclipped position, in whole palms with integer
                    // division truncating: 3.5 palms reports 3.
                    var horizontalCount = Math.Abs(this.PositionSubPx.X - this._lastNonClippedPosition.X) / PalmSizeSubPx;
                    var verticalCount = Math.Abs(this.PositionSubPx.Y - this._lastNonClippedPosition.Y) / PalmSizeSubPx;
                    this.AfterSquish(this, horizontalCount, verticalCount);
                }

                // Reset the buffer
                this._consecutiveClipOperations.Clear();
                // The current position becomes the baseline for the next squish measurement.
                this._lastNonClippedPosition = this.PositionSubPx;
            }
            // Cleared every frame so the next call sees only clips stored after this point.
            this._hasClippedThisFrame = false;

            // Ticked every call; IsInClipProcess stays true until this timer, started by each
            // stored clip, reaches zero.
            _clipTimer.Tick();
        }

        /// <summary>
        /// World position at the end of the last frame with no clip.
        /// </summary>
        PointSubPx _lastNonClippedPosition;

        public void SetVelocityVector(Vector2 v)
        {
            // The int casts truncate toward zero (3.9 gives 3, -3.9 gives -3), and unlike
            // AdjustVelocity no cap is applied.
            this.VelocityX = (int)v.X;
            this.VelocityY = (int)v.Y;
        }

        public void SetVelocityVector(int xSubpixelsPerFrame, int ySubpixelsPerFrame)
        {
            this.VelocityX = xSubpixelsPerFrame;
            this.VelocityY = ySubpixelsPerFrame;
        }

        public void AdjustVelocity(Vector2 v)
        {
            this.VelocityX += (int)v.X;
            this.VelocityY += (int)v.Y;

            // Both axes are clamped to ±MaxVelocity after the addition.
            ClipVelocityToMax(MovementAxis.X, MaxVelocity);
            ClipVelocityToMax(MovementAxis.Y, MaxVelocity);
        }

        public void Bounce(MovementAxis axis)
        {
            if (axis == MovementAxis.X)
            {
                // On X, speeds strictly between -64 and 64 stop. Faster ones reverse and lose 8%:
                // 100 becomes -100, then -92.
                if (this.VelocityX > -64 && this.VelocityX < 64)
                    this.VelocityX = 0;
                else
                    this.VelocityX = -this.VelocityX;

                this.ApplyFriction(MovementAxis.X, 0.92f);
            }
            else
            {
                // On Y, only small upward speeds (-63 to -1) stop. Everything else reverses and
                // halves with truncation: 200 becomes -100, 30 becomes -15, and 0 stays 0.
                if (this.VelocityY < 0 && this.VelocityY > -64)
                    this.VelocityY = 0;
                else
                    this.VelocityY = (-this.VelocityY) / 2;
            }
        }

        /// <summary>
        /// Ignores the maximum cap, instead explicitly sets a new speed lower bound in the specified direction.
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="newSpeed"></param>
        public void SetMinSpeed(Directions direction, int newSpeed)
        {
            // A negative speed is taken as a positive speed in the opposite direction.
            if (newSpeed < 0)
            {
                direction = direction.Opposite();
                newSpeed = -newSpeed;
            }

            // Capped at the global maximum first, then at MaxVelocity after the Min/Max below.
            if (newSpeed > Constants.GlobalMaxVelocity)
                newSpeed = Constants.GlobalMaxVelocity;

            switch (direction)
            {
                case Directions.Left:
                    // Min/Max keep a faster speed already in that direction: VelocityX -800 stays
                    // -800 under Left 300, while 200 becomes -300.
                    this.VelocityX = Math.Min(this.VelocityX, -newSpeed); break;

                case Directions.Right:
                    this.VelocityX = Math.Max(this.VelocityX, newSpeed); break;

                case Directions.Up:
                    this.VelocityY = Math.Min(this.VelocityY, -newSpeed); break;

                case Directions.Down:
                    this.VelocityY = Math.Max(this.VelocityY, newSpeed); break;
            }
            ClipVelocityToMax(direction.GetAxis(), MaxVelocity);
        }

        /// <summary>
        /// Ignores the minimum cap, instead explicitly sets a new capped speed in the specified direction.
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="newSpeed"></param>
        protected void SetMaxSpeed(Directions direction, int newSpeed)
        {
            // Uses the same Min/Max as SetMinSpeed, but without the sign flip or any cap.
            // ClipToEdge passes wall velocities that may be negative: Down with -50 keeps
            // VelocityY 20, but turns -100 into -50.
            switch (direction)
            {
                case Directions.Up:
                    this.VelocityY = Math.Min(this.VelocityY, -newSpeed); break;

                case Directions.Down:
                    this.VelocityY = Math.Max(this.VelocityY, newSpeed); break;
                case Directions.Left:
                    this.VelocityX = Math.Min(this.VelocityX, -newSpeed); break;
                case Directions.Right:
                    this.VelocityX = Math.Max(this.VelocityX, newSpeed); break;

                default: throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Use to halt all motion allong a certain axis.  After this is called, only gravity can affect this axis' velocity again.
        /// </summary>
        /// <param name="axis"></param>
        public void Halt(MovementAxis axis)
        {
            // Any axis other than Y zeroes X.
            if (axis == MovementAxis.Y)
                this.VelocityY = 0;
            else
                this.VelocityX = 0;
        }

        public void Accelerate(Directions d, int subPixelsPerFrame)
        {
            // Uses the body's own MaxVelocity as the cap.
            this.Accelerate(d, subPixelsPerFrame, this.MaxVelocity);
        }

        public void Accelerate(Directions d, int subPixelsPerFrame, int max)
        {
            switch (d)
            {
                case Directions.Down: this.VelocityY += subPixelsPerFrame; break;
                case Directions.Up: this.VelocityY -= subPixelsPerFrame; break;
                case Directions.Right: this.VelocityX += subPixelsPerFrame; break;
                case Directions.Left: this.VelocityX -= subPixelsPerFrame; break;
                default: throw new InvalidOperationException();
            }

            // Only the axis just changed is clamped: VelocityY 1000 after Accelerate(Down, 50,
            // 1024) becomes 1024.
            ClipVelocityToMax(d.GetAxis(), max);
        }

        public void ApplyFriction(MovementAxis axis, float frc)
        {
            // The range is inclusive: 0 stops the axis and 1 leaves it unchanged.
            if (frc < 0 || frc > 1)
                throw new ArgumentException("Friction must be between 0 and 1.");

            // The int cast truncates toward zero, so repeated friction reaches 0: 0.92 × 12 gives
            // 11, and 0.92 × 10 gives 9.
            if (axis == MovementAxis.X)

                this.VelocityX = (int)(frc * this.VelocityX);

            else

                this.VelocityY = (int)(frc * this.VelocityY);
        }

        public void ClipVelocityToMax(MovementAxis axis, int maximum)
        {
            // Clamps the chosen axis to the range [-maximum, maximum].
            if (axis == MovementAxis.X)
            {
                if (this.VelocityX > maximum)
                {
                    this.VelocityX = maximum;
                }
                else if (this.VelocityX < -maximum)
                {
                    this.VelocityX = -maximum;
                }
            }
            else
            {
                if (this.VelocityY > maximum)
                {
                    this.VelocityY = maximum;
                }
                else if (this.VelocityY < -maximum)
                {
                    this.VelocityY = -maximum;
                }
            }
        }

        internal override void MoveWithVelocity(MovementAxis axis)
        {
            if (axis == MovementAxis.X)
            {
                // Only the X call resets the nudge flag and snapshots SupportingBody into
                // SupportingBodyLastFrame, which WasSupportedLastFrame and
                // CheckSupportingBodyStatus read.
                this.WasNudgedThisFrame = false;

                SupportingBodyLastFrame = this.SupportingBody;
                // Move along the x axis
                if (this.VelocityX == 0 && _xSubPixelsToNudgeThisFrame == 0 && IsSupported == false)
                    return;

                // Velocity and pending nudge are applied as one move; a supported body still
                // reaches here, even with a zero delta.
                this.Hitbox.Move(new PointSubPx(VelocityX + _xSubPixelsToNudgeThisFrame, 0));
                // The nudge is used up once it has been applied.
                _xSubPixelsToNudgeThisFrame = 0;
            }
            else
            {
                // Move along the y axis
                if (this.VelocityY == 0 && _ySubPixelsToNudgeThisFrame == 0 && IsSupported == false)
                    return;

                // Same as X: velocity and pending nudge are combined, then the Y nudge is cleared.
                this.Hitbox.Move(new PointSubPx(0, VelocityY + _ySubPixelsToNudgeThisFrame));
                _ySubPixelsToNudgeThisFrame = 0;
            }
        }
    }
}
