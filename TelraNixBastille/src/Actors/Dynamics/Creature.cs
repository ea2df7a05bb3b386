/*
 * Gives ground creatures walking, poses, stun and a recovery routine for when they end up inside
 * solid walls. Each frame, OnIntersection records every clipping wall the body overlaps and which
 * of eight probe points touch it. SetIntention then runs UpdateSquish on those records, ticks the
 * stun timer and lets the AI act. ValidateIntention settles the pose against the body's support
 * state. While the body overlaps walls, clipping is suspended and the creature is pushed out by
 * summed probe vectors; if that takes too long or moves it too far, it is destroyed.
 */
using System;
using System.Collections.Generic;
using TelraNix.Bastille.Physics;
using Microsoft.Xna.Framework.Graphics;
using TelraNix.Bastille.Graphics;
using Microsoft.Xna.Framework;
using TelraNix.Bastille.Input;

namespace TelraNix.Bastille.Actors.Dynamics
{
public abstract partial class Creature : DynamicActor
{
    public EntityController MyController { get; set; }

    public bool UseAIControl { get { return MyController == null; } }
    public CreaturePoses Pose { get; protected set; }
    protected Dictionary<CreaturePoses, Anim> AnimationTable = new Dictionary<CreaturePoses, Anim>();
    /// <summary>
    /// Walk speed cap in the body's velocity units; WalkLaterally adds WalkAcceleration per call
    /// until this limit.
    /// </summary>
    protected int WalkVelocityMax = 256;
    protected int WalkAcceleration = 48;
    protected int AirControlAcceleration = 16;
    protected int JumpVelocity = 800;
    protected int AttackDelay = 45;
    /// <summary>
    /// Largest displacement, in palms per axis, that repulsion may cause before the creature is
    /// squished; set to 14 in the constructor.
    /// </summary>
    protected int SquishTolerancePalms;
    /// <summary>
    /// Frames spent in repulsion mode, plus one extra per frame whose pushes cancel out; reaching
    /// RepulsionDestroyFrames destroys the creature.
    /// </summary>
    private int _repulsionCounter;
    private static readonly float PointCollisionScale = 380;
    private static readonly float PCCorners = 0.9f;

    private static readonly float RepulsionFrc = 0.1f;
    private static readonly float RepulsionPostFrc = 0.04f;
    private static readonly int RepulsionDestroyFrames = 8;

    protected bool _repulsionMode { get; private set; }
    /// <summary>
    /// Position from the last frame without wall overlap; it is the reference for the squish
    /// tolerance and the warp target when repulsion fails.
    /// </summary>
    private PointSubPx _lastSafePosition;

    private readonly Timer _stunTimer = new Timer(1);
    private readonly Timer _walkStateTimer = new Timer(2);
    private readonly int MaxIntersectingFrames = 9;
    /// <summary>
    /// Push vectors for the eight probe points, indexed like _cornersColliding. Diagonals are
    /// scaled by PCCorners, so index 0 is (342, 342) while index 1 is (0, 760).
    /// </summary>
    private static readonly Vector2[] PointVectors = new Vector2[]
    {
        new Vector2(1, 1) * PointCollisionScale * PCCorners,
        new Vector2(0, 2) * PointCollisionScale,
        new Vector2(-1, 1) * PointCollisionScale * PCCorners,
        new Vector2(2, 0) * PointCollisionScale,
        new Vector2(-2, 0) * PointCollisionScale,
        new Vector2(1, -1) * PointCollisionScale * PCCorners,
        new Vector2(0, -2) * PointCollisionScale,
        new Vector2(-1, -1) * PointCollisionScale * PCCorners,
    };
    /// <summary>
    /// Walls touching each probe point this frame; they are filled by OnIntersection and cleared at
    /// the end of UpdateSquish.
    /// </summary>
    private KinematicBody[] _cornersColliding = new KinematicBody[8];
    /// <summary>
    /// Previous frame's probe contacts, so a point that touched last frame still pushes for one
    /// more frame.
    /// </summary>
    private KinematicBody[] _prevCornersColliding = new KinematicBody[8];
    private List<KinematicBody> _wallsIntersectingThisFrame = new List<KinematicBody>();

    protected Timer _suspendAnimChangeTimer = new Timer(3);

    /// <summary>
    /// Physics event handlers are hooked here, and the starting pose is Falling until
    /// ValidateIntention sees support.
    /// </summary>
    protected Creature() : base(false, false)
    {
        this.Material = Actors.Material.Flesh;
        Body.Name = "Creature";
        Facing = Directions.East;
        Pose = CreaturePoses.Falling;
        DynamicBody.AffectedByGravity = true;
        DynamicBody.AfterSquish += DynamicBody_AfterSquish;
        DynamicBody.BeforeClip += DynamicBody_BeforeClip;
        SquishTolerancePalms = 14;
        Body.SetDimensions(new Palms(6, 6));
        SetSpawnOffset(new Palms(0, 2));
        Sprite.Layer = SpriteLayers.Creatures;
        SetStartingLife(1);
        _suspendAnimChangeTimer.Start();
    }

    void DynamicBody_BeforeClip(DynamicBody clippedBody, KinematicBody wall, Directions bumpDirection)
    {
    }
    void DynamicBody_AfterSquish(Physics.DynamicBody dynamicBody, int dx, int dy)
    {
    }

    public bool IsWalking { get { return _walkStateTimer.IsNonZero; } }

    public virtual void MoveForward() { WalkLaterally(Facing); }
    /// <summary>
    /// Only East or West are accepted. The direction is turned into a travel direction relative to
    /// the feet orientation, so a creature on a wall or ceiling walks along that surface. Each call
    /// restarts the walk timer, which keeps IsWalking true. The acceleration is scaled by the
    /// floor's factor; for example, 0.5 gives 24 per call, capped at 256.
    /// </summary>
    public virtual void WalkLaterally(Directions moveDirection)
    {
        if (moveDirection != Directions.West && moveDirection != Directions.East) 
            return;
        if (!CanMove) 
            return;
        Facing = moveDirection;
        _walkStateTimer.Start();
        Directions travelDirection = GetDirectionFromFeetOrientation(Body.FeetDirection, moveDirection);
        float attenuation = DynamicBody.GetWalkAccelerationForFloor();
        DynamicBody.Accelerate(travelDirection, (int)(WalkAcceleration * attenuation), WalkVelocityMax);
        // Airborne or jumping creatures keep their pose, so walking in mid-air does not show the
        // walking animation.
        if (DynamicBody.IsSupported && Pose != CreaturePoses.Jumping)
            Pose = CreaturePoses.Walking;
    }
    

    /// <summary>
    /// Only kinematic bodies whose clipper blocks dynamic bodies count as walls for squish
    /// handling.
    /// </summary>
    protected override void OnIntersection(Actor collidedActor)
    {
        KinematicBody wall = collidedActor.Body as KinematicBody;
        if (wall != null && wall.Clipper.ClipsDynamics)
        {
            _wallsIntersectingThisFrame.Add(wall);
            // Marks which of the eight probe points overlap this wall; UpdateSquish reads and then
            // clears these entries.
            DynamicBody.Hitbox.CheckCornerCollisions(_cornersColliding, wall);
        }
    }

    private void Squish(string cause)
    {
        DebugHud.Log(cause);
        BeginDestroy();
    }
    /// <summary>
    /// Runs once per frame from SetIntention, before AI movement. It needs the contacts collected
    /// by OnIntersection since its last run, and it resets them on every path except the early
    /// returns that destroy the creature.
    /// </summary>
    private void UpdateSquish()
    {
        if (_wallsIntersectingThisFrame.Count > 0)
        {
            if (!_repulsionMode)
            {
                _repulsionMode = true;
                // Clipping is suspended so the physics does not snap the body out of the wall on
                // its own; the probe pushes below move it instead.
                DynamicBody.SuspendClipping = true;
                DynamicBody.ClearSupportingBody();
            }
        }
        else
        {
            if (_repulsionMode)
            {
                _repulsionMode = false;
                DynamicBody.Hitbox.FrameBegin();
                DynamicBody.SuspendClipping = false;
                // Leaving repulsion damps leftover push velocity and checks the total
                // displacement. For example, with PalmSizeSubPx of 16, a move of 240 sub-pixels in
                // X is 15 palms, which exceeds 14 and squishes.
                DynamicBody.ApplyFriction(MovementAxis.X, RepulsionPostFrc);
                DynamicBody.ApplyFriction(MovementAxis.Y, RepulsionPostFrc);
                PointSubPx delta = DynamicBody.PositionSubPx - _lastSafePosition;
                int deltaXPalms = Math.Abs(delta.X / Body.PalmSizeSubPx);
                int deltaYPalms = Math.Abs(delta.Y / Body.PalmSizeSubPx);
                if (deltaXPalms > SquishTolerancePalms || deltaYPalms > SquishTolerancePalms)
                {
                    Squish("Tolerance exceeded: " + deltaXPalms + ", " + deltaYPalms);
                    return;
                }
            }
        }
        if (_repulsionMode)
        {

            _repulsionCounter++;
            DynamicBody.ApplyFriction(MovementAxis.X, RepulsionFrc);
            DynamicBody.ApplyFriction(MovementAxis.Y, RepulsionFrc);
            if (_repulsionCounter >= RepulsionDestroyFrames)
            {
                // The body is put back at its last non-overlapping position before it is
                // destroyed.
                DynamicBody.WarpTo(_lastSafePosition);
                Squish("too many intersecting frames!");
                return;
            }
            // These are counts of colliding probes grouped by side; two or more on both opposite
            // sides means the body is pinned.
            int u = 0, d = 0, l = 0, r = 0;
            bool[] reactorArray = new bool[8];
            for (int i = 0; i < reactorArray.Length; i++)
            {
                reactorArray[i] = _cornersColliding[i] != null || _prevCornersColliding[i] != null;
                if (reactorArray[i])
                {
                    if (i == 0)
                    {
                        u++; l++;
                    }
                    else if (i == 1)
                        u++;
                    else if (i == 2)
                    {
                        u++; r++;
                    }
                    else if (i == 3)
                        l++;
                    else if (i == 4)
                        r++;
                    else if (i == 5)
                    {
                        l++; d++;
                    }
                    else if (i == 6)
                        d++;
                    else if (i == 7)
                    {
                        d++; r++;
                    }
                }
            }
            // When points on opposite sides both collide, their pushes would cancel. No push is
            // applied, and the counter advances a second time, so a pinned creature is destroyed
            // in about four frames instead of eight. The frame's contacts are still cleared.
            if (reactorArray[1] && reactorArray[6])
            {
                _repulsionCounter++;
                goto EndOfFrame;
            }
            else if (reactorArray[(int)Directions.West] && reactorArray[(int)Directions.East])
            {
                _repulsionCounter++; 
                goto EndOfFrame;
            }
            else if (u > 1 && d > 1)
            {
                _repulsionCounter++; 
                goto EndOfFrame;
            }
            else if (l > 1 && r > 1)
            {
                _repulsionCounter++; 
                goto EndOfFrame;
            }

            // While it is being pushed, the sprite is drawn at the last safe position instead of
            // the overlapping body position.
            ForceDrawPosition = new PointPx(_lastSafePosition.X / Body.PixelSizeSubPx, _lastSafePosition.Y / Body.PixelSizeSubPx);
            Vector2 vectorSum = new Vector2();
            // The push is the sum of the vectors of every touching probe. For example, probes 1
            // and 3 give (0, 760) + (760, 0) = (760, 760).
            for (int i = 0; i < reactorArray.Length; i++)
            {
                if (reactorArray[i])
                {
                    vectorSum += PointVectors[i];
                }
            }
            DynamicBody.AdjustVelocity(vectorSum);
        }
        else
        {
            // Clears the draw override once after repulsion ends, so ForceDrawPosition is not
            // touched on ordinary frames.
            if (_repulsionCounter > 0)
            {
                ForceDrawPosition = null;
                _repulsionCounter = 0;
            }
            // The safe position is only updated on frames without repulsion, so it stays fixed for
            // the whole escape attempt.
            _lastSafePosition = DynamicBody.PositionSubPx;
        }
    EndOfFrame:
        _wallsIntersectingThisFrame.Clear();

        for (int i = 0; i < _cornersColliding.Length; i++)
        {
            _prevCornersColliding[i] = _cornersColliding[i];
            _cornersColliding[i] = null;
        }
    }
    /// <summary>
    /// Squish handling runs before the stun tick and the AI, so a destroyed or repelled creature
    /// does not also move this frame.
    /// </summary>
    public override void SetIntention()
    {
        UpdateSquish();
        _stunTimer.Tick();
        if (LifeTimer.IsZero)
        {
            BeginDestroy();
        }
        if (CanBeControlled)
        {
            // AI runs only when no controller is assigned; with a controller, input is expected to
            // drive the creature elsewhere.
            if (UseAIControl)
                MoveWithAI();
        }
    }

    /// <summary>
    /// Blocks control while the creature is being repelled, dashing or teleporting.
    /// </summary>
    protected virtual bool CanBeControlled
    {
        get
        {
            if (_repulsionMode) 
                return false;
            if (Pose == CreaturePoses.Dashing) 
                return false;
            if (Pose == CreaturePoses.Teleporting) 
                return false;
            return true;
        }
    }

    protected override void Body_LeavingRoom(Physics.Body leavingBody, RoomBoundsState myState, Directions leaveDirection)
    {
        // Suppresses the star burst in OnDestroyed for creatures that leave the room.
        DisableStars = true;
        base.Body_LeavingRoom(leavingBody, myState, leaveDirection);
    }


    /// <summary>
    /// Pose order matters here: an expired walk timer first turns Walking into Idle, then Falling
    /// with support becomes Idle, and finally an unsupported Idle or Walking becomes Falling.
    /// Jumping and Dashing block support, so a creature taking off is not caught by the floor it
    /// leaves.
    /// </summary>
    public override void ValidateIntention()
    {
        _suspendAnimChangeTimer.Tick();
        if (_walkStateTimer.Tick() && Pose == CreaturePoses.Walking)
            Pose = CreaturePoses.Idle;
        CreaturePoses oldPose = Pose;
        if (Pose == CreaturePoses.Falling && DynamicBody.IsSupported)
        {
            Pose = CreaturePoses.Idle;
        }
        if (Pose == CreaturePoses.Jumping || Pose == CreaturePoses.Dashing)
            DynamicBody.CannotBeSupported = true;
        else
            DynamicBody.CannotBeSupported = false;
        if (DynamicBody.IsSupported)
        {
            // Fires only on the first supported frame after a frame without support.
            if (!DynamicBody.WasSupportedLastFrame)
                OnSupported();
        }
        else if (Pose == CreaturePoses.Idle || Pose == CreaturePoses.Walking)
        {
            Pose = CreaturePoses.Falling;
        }
        base.ValidateIntention();
    }

    protected virtual void OnSupported()
    {

    }

    /// <summary>
    /// Stunning only lengthens the stun: if 20 frames remain, Stun(10) changes nothing, while
    /// Stun(30) restarts the timer at 30.
    /// </summary>
    public void Stun(int frames)
    {
        if (_stunTimer.T < frames)
            _stunTimer.Start(frames);
    }

    public bool IsStunned { get { return !_stunTimer.IsZero; } }

    protected virtual bool CanMove
    {
        get
        {
            return !(IsStunned ||
                Pose == CreaturePoses.Dashing ||
                Pose == CreaturePoses.Teleporting);
        }
    }

    /// <summary>
    /// Stars are spawned into the room only for a non-quiet destruction, and only when DisableStars
    /// was not set, for example by leaving the room.
    /// </summary>
    protected override void OnDestroyed(bool quiet)
    {
        if (!quiet && !DisableStars)
        {
            foreach (StarParticle star in StarParticle.CreateStars(this, StarColor))
            {
                MyRoom.AddActor(star);
            }
        }
        base.OnDestroyed(quiet);
    }
    protected bool DisableStars { get; set; }
    protected bool DisableMirror { get; set; }
    protected Color StarColor = Color.White;

    public override void UpdateGraphics()
    {
        // The sprite is mirrored when the creature faces West, unless a subclass turns this off.
        if (!DisableMirror)
            Sprite.MirrorHorizontally = (Facing == Directions.West);
        
        base.UpdateGraphics();
    }

    public override string ToString()
    {
        return base.ToString() + ", " + Pose;
    }
    /// <summary>
    /// Feet pointing North or South allow control along X, and feet pointing West or East allow
    /// control along Y; no orientation allows both. Any direction other than these five throws.
    /// </summary>
    static bool HasControlInAxis(Directions feetDirection, MovementAxis axis)
    {
        switch (feetDirection)
        {
            case Directions.None:
                return true;
            case Directions.North:
            case Directions.South:
                return axis == MovementAxis.X;
            case Directions.West:
            case Directions.East:
                return axis == MovementAxis.Y;
            default:
                throw new InvalidOperationException();
        }
    }

    public override void Draw(RenderGroup renderGroup)
    {
        // The render mask can hide every creature from a render group.
        if (renderGroup.RenderMask.HideCreatures)
            return;
        base.Draw(renderGroup);
    }
}
}
