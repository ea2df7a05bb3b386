/*
 * A short-lived falling fragment that bounces, spins while it moves, settles at a chosen angle and
 * blinks before it is destroyed. Three counters switch wall clipping on and off.
 * _suspendClippingTimer delays clipping after spawn. _intangibleTimer lets the body pass through
 * walls for 30 frames. _framesSinceLastClip spots clips that come before a frame is counted. Life
 * ticks down in SetIntention every frame, and ticks again in UpdateGraphics once the piece has had
 * no vertical movement for more than five frames.
 */
using TelraNix.Bastille;
using TelraNix.Bastille.Graphics;
using TelraNix.Bastille.Physics;
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille.Actors
{
    public class Debris : DynamicActor
    {
        private readonly int ClipDelay;
        private readonly float SettleAngle;

        private int _suspendClippingTimer;
        private int _framesSinceLastClip;
        private int _intangibleTimer;
        private int _freeFallTimer;

        public Debris(Anim anim, int clipDelay = 0, float settleAngle = 0) : base(false, false)
        {
            SettleAngle = settleAngle;
            ClipDelay = clipDelay;
            _suspendClippingTimer = ClipDelay;
            if (ClipDelay > 0)
            {
                DynamicBody.SuspendClipping = true;
            }
            Sprite.Animation = anim;
            Sprite.Layer = SpriteLayers.Debris;

            SetStartingLife(200);

            Body.SetDimensions(new Palms(2, 2));

            DynamicBody.AffectedByGravity = true;
            DynamicBody.Name = "Debris";
            DynamicBody.CannotBeSupported = true;
            DynamicBody.Bounces = true;
            DynamicBody.AfterClip += DynamicBody_AfterClip;
    
            // The piece must show no vertical movement for more than five UpdateGraphics frames
            // before it counts as resting.
            _freeFallTimer = 5;
        }

        protected override void OnIntersection(Actor collidedActor)
        {
            // Touching a kinematic actor whose clipper clips dynamics starts 30 intangible frames
            // instead of letting the walls push the debris.
            if (collidedActor is KinematicActor && (collidedActor as KinematicActor).KinematicBody.Clipper.ClipsDynamics)
            {
                _intangibleTimer = 30;
            }
            base.OnIntersection(collidedActor);
        }

        /// <summary>
        /// This only acts once the spawn delay has run out. A clip that arrives while
        /// _framesSinceLastClip is still 0 turns clipping off and starts 30 intangible frames. That
        /// counter is 0 at spawn and is reset by every clip, so this happens when no UpdateGraphics
        /// frame has been counted since spawn or since the previous clip. Every counted clip also
        /// applies friction 0.9 on the X axis.
        /// </summary>
        private void DynamicBody_AfterClip(Body body, KinematicBody wall, Directions bumpDirection)
        {
            if (_suspendClippingTimer == 0)
            {
                if (_framesSinceLastClip == 0)
                {
                    DynamicBody.SuspendClipping = true;
                    _intangibleTimer = 30;
                }
                _framesSinceLastClip = 0;
                DynamicBody.ApplyFriction(MovementAxis.X, 0.9f);
            }
        }

        public override void SetIntention()
        {
            if (TickDownLife())
            {
                BeginDestroy();
            }

            // After the spawn delay reaches zero it stays clamped there, but SuspendClipping is
            // set true here every frame. The intangible check below clears it again once no
            // intangible time remains, so the order of these two blocks decides each frame's final
            // state.
            _suspendClippingTimer--;
            if (_suspendClippingTimer < 0)
            {
                _suspendClippingTimer = 0;
                DynamicBody.SuspendClipping = true;
            }

            _intangibleTimer--;
            if (_intangibleTimer < 0 && _suspendClippingTimer == 0)
            {
                _intangibleTimer = 0;
                DynamicBody.SuspendClipping = false;
            }
        }

        public override void UpdateGraphics()
        {
            if (DynamicBody.MovementSinceLastFrame.Y == 0)
            {
                _freeFallTimer--;
                if (_freeFallTimer < 0)
                {
                    TickDownLife();
                    _freeFallTimer = 0;

                    // The angle is a fraction of a turn relative to SettleAngle, and a negative
                    // value is wrapped once into the 0 to 1 range. For example, PercentRotation
                    // 0.1 with SettleAngle 0.35 gives -0.25, which wraps to 0.75. That falls in
                    // the 0.74 to 0.76 window, so rotation stops. Only quarter and three-quarter
                    // turns, within 0.01, halt the spin.
                    float currentAngle = Sprite.Rotator.PercentRotation - SettleAngle;
                    if (currentAngle < 0)
                    {
                        currentAngle++;
                    }
                    if (currentAngle >= 0 && currentAngle < 0.5f)
                    {
                        if (currentAngle > 0.24f && currentAngle < 0.26f)
                        {
                            Sprite.Rotator.Stop();
                        }
                    }
                    else if (currentAngle > 0.74f && currentAngle < 0.76f)
                    {
                        Sprite.Rotator.Stop();
                    }
                }
            }
            else
            {
                _freeFallTimer = 5;
                if (DynamicBody.VelocityX > 0)
                {
                    Sprite.Rotator.AutoRotate(RotationDirections.Clockwise, 4);
                }
                else if (DynamicBody.VelocityX < 0)
                {
                    Sprite.Rotator.AutoRotate(RotationDirections.Counterclockwise, 4);
                }
                else
                {
                    Sprite.Rotator.Stop();
                }
            }
            _framesSinceLastClip++;

            // In the final life ticks (T below 45) the sprite blinks, hidden for 8 of every 16
            // values of T.
            if (LifeTimer.T < 45)
            {
                Sprite.Invisible = (LifeTimer.T % 16) < 8;
            }

            base.UpdateGraphics();
        }
    }
}
