/*
 * Makes the creature crawl over wall surfaces: its body can cling to walls, and its feet direction
 * changes as it moves. Each SetIntention counts its private frame timers down to zero, refreshes
 * or uses up cling purchase, and then runs the Creature frame logic. When the body loses its
 * floor, the LostSupportingFloor handler clips it to the nearer edge of that wall so it can wrap
 * around corners. LoseGrip drops it back to south-facing feet so it falls. The AI just keeps
 * walking forward.
 */
using TelraNix.Bastille.Graphics;
using TelraNix.Bastille.Physics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TelraNix.Bastille.Actors.Dynamics
{
    internal abstract partial class Scarab : Creature
    {
        protected int _crawlAroundEdgesTimer = 0;
        private int _clingIntervalTimer = 0;
        /// <summary>
        /// Frames of grip left without support; it is refilled each supported frame and used up by
        /// one per unsupported frame in SetIntention.
        /// </summary>
        private int _clingPurchase;
        private readonly int ClingPurchaseFrames = 5;
        private readonly int ClingIntervalFrames = 2;
        protected int _neutralMovementTimer = 0;
        private Directions _feetDirectionAtStartOfControllerMovement;
        public bool DisableCling { get; set; }
        protected int _lostSupportingFloorTimer = 0;
        protected int _turningAroundTimer = 0;
        /// <summary>
        /// Marking the body as a wall zoomer together with the AfterClip and LostSupportingFloor
        /// handlers lets it follow surfaces around corners.
        /// </summary>
        protected Scarab()
        {
            DynamicBody.IsWallZoomer = true;
            Facing = Directions.East;

            DynamicBody.AfterClip += DynamicBody_AfterClip;
            DynamicBody.LostSupportingFloor += DynamicBody_LostSupportingFloor;
            DynamicBody.AffectedByGravity = true;
            StarColor = Color.Yellow;
        }
        public bool JustLostSupportingFloor { get { return _lostSupportingFloorTimer > 0; } }
        
        /// <summary>
        /// Losing the floor again while the 2-frame timer is still running stuns the scarab for 10
        /// frames. The body is nudged toward its feet, then clipped to a wall edge picked by
        /// comparing centers. For example, with feet South and the body center left of the wall
        /// center, it clips to the East edge. With feet None, North is used.
        /// </summary>
        public void
            DynamicBody_LostSupportingFloor(Body body, KinematicBody wall, Directions bumpDirection)
        {
            if (_lostSupportingFloorTimer > 0)
            {
                Stun(10);
            }
            _lostSupportingFloorTimer = 2;
            DynamicBody.Nudge(body.FeetDirection, 256);
            Directions closestEdge = Directions.North;
            switch (body.FeetDirection)
            {
                case Directions.South:
                    if (body.CenterPoint.X < wall.CenterPoint.X)
                        closestEdge = Directions.East;
                    else
                        closestEdge = Directions.West;
                    break;
                case Directions.East:
                    if (body.CenterPoint.Y > wall.CenterPoint.Y)
                        closestEdge = Directions.North;
                    else
                        closestEdge = Directions.South;
                    break;
                case Directions.North:
                    if (body.CenterPoint.X < wall.CenterPoint.X)
                        closestEdge = Directions.East;
                    else
                        closestEdge = Directions.West;
                    break;
                case Directions.West:
                    if (body.CenterPoint.Y > wall.CenterPoint.Y)
                        closestEdge = Directions.North;
                    else
                        closestEdge = Directions.South;
                    break;
            }
            DynamicBody.ClipToEdge(wall, closestEdge);
        }

        /// <summary>
        /// Besides the base checks, a scarab cannot move unless it stands on a surface.
        /// </summary>
        protected override bool CanMove
        {
            get
            {
                if (Pose == CreaturePoses.Teleporting)
                    return false;
                if (!DynamicBody.IsSupported) return false;
                return base.CanMove;
            }
        }

        protected virtual void ClipToIce(Directions direction)
        {
        }

        private bool CanClingTo(KinematicBody wall, Directions direction)
        {
            return CanMove;
        }

        /// <summary>
        /// Control here depends only on support; the base checks for repulsion, dashing and
        /// teleporting are not applied.
        /// </summary>
        protected override bool CanBeControlled
        {
            get
            {
                if (!DynamicBody.IsSupported)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Purchase is reset even when the body is already unsupported. A supported scarab turns
        /// around if its forward direction points up, and again if its feet pointed North. It is
        /// then released with its X velocity stopped and its feet set to South, so gravity takes
        /// over.
        /// </summary>
        public virtual void LoseGrip()
        {
            _clingPurchase = 0;
            if (!DynamicBody.IsSupported)
                return;
            if (GetDirectionFromFeetOrientation(DynamicBody.FeetDirection, Facing) == Directions.North)
                TurnAround();
            DynamicBody.ClearSupportingBody();
            DynamicBody.Halt(MovementAxis.X);
            if (DynamicBody.FeetDirection == Directions.North)
                TurnAround();
            DynamicBody.FeetDirection = Directions.South;
        }
        
        protected override void MoveWithAI()
        {
            WalkLaterally(Facing);
        }

        /// <summary>
        /// These timers are counted down first and clamped at zero, so a value set to 2 stays
        /// nonzero for two more calls.
        /// </summary>
        public override void SetIntention()
        {
            if ((--_lostSupportingFloorTimer < 0))
                _lostSupportingFloorTimer = 0;
            if ((--_turningAroundTimer < 0))
                _turningAroundTimer = 0;
            if ((--_crawlAroundEdgesTimer < 0))
                _crawlAroundEdgesTimer = 0;
            if (Pose == CreaturePoses.Walking)
                _neutralMovementTimer = 2;
            else if (Pose == CreaturePoses.Jumping)
                DynamicBody.FeetDirection = Directions.South;
            // With a controller, the feet direction is recorded only after two frames without
            // walking, so it keeps the orientation from the start of the current walk.
            if (!UseAIControl && _neutralMovementTimer == 0)
                _feetDirectionAtStartOfControllerMovement = DynamicBody.FeetDirection;
            if ((--_neutralMovementTimer < 0))
                _neutralMovementTimer = 0;
            
            if (Pose == CreaturePoses.Jumping)
                _clingPurchase = 0;
            if ((--_clingIntervalTimer < 0))
                _clingIntervalTimer = 0;
            
            if (DynamicBody.IsSupported)
            {
                if (Pose != CreaturePoses.Jumping)
                {
                    // Any floor but ice refills purchase, to 5 frames. Off support it counts down
                    // 4, 3, 2, 1, 0, and grip is lost on the fifth unsupported frame. Ice gives
                    // none, so off ice it is lost on the first unsupported frame.
                    _clingPurchase = DynamicBody.SupportingBody.SurfaceFriction == FrictionLevels.Ice ? 0 : ClingPurchaseFrames;
                }
            }
            else
            {
                _clingPurchase--;
                if (_clingPurchase <= 0)
                    LoseGrip();
                // Drag is applied only while the body moves in positive Y and has no support.
                if (DynamicBody.VelocityY > 0)
                    AirDrag();
            }
            // The base logic runs last, so squish handling and AI movement see the pose and grip
            // changes made above.
            base.SetIntention();
        }

        private void AirDrag()
        {
            // Each call keeps 98 percent of X motion as a gentle drag; for example, 500 becomes
            // about 490.
            DynamicBody.ApplyFriction(MovementAxis.X, 0.98f);
        }

        public override void MoveForward()
        {
            // The recorded feet direction is reset to South before the base walk.
            _feetDirectionAtStartOfControllerMovement = Directions.South;
            WalkLaterally(Facing);
        }
    }
}
