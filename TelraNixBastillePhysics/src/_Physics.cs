namespace TelraNix.Bastille.Physics
{
    using System;

    internal enum AreaCollisions
    {
        None = 0,
        Direct = 1,
        CausesAcceleration = 2,
        WaitingForVacancy = 3
    }

    public enum BodySupportStates 
    {
        Unsupported,
        FullySupported,
        SupportedByFallingObject
    }

    /// <summary>
    /// Fires when an object runs into a Pinned or Moving kinematic
    /// </summary>
    public delegate void BumpEventHandler(Body movingBody, Directions bumpDirection, MovementTypes movementType, int speed);

    /// <summary>
    /// Fires when an ambiguity is resolved by hard-pushing an object out of a wall. 
    /// The Game might want to animate a reaction like a wobbling grimace.
    /// </summary>
    public delegate void ClipEventHandler(DynamicBody clippedBody, KinematicBody wall, Directions bumpDirection);

    /// <summary>
    /// Priority to resolve clip ambiguities
    /// </summary>
    public enum ClipPriorities
    {
        BoneSkull,
        Breakables,
        Pushables,
        Normal,
        WallHazards,
        Low
    }

    public enum ClippingModes
    {
        IntangibleToAll,
        ClipsWeightedBodiesOnly,
        ClipsKinematicsOnly,
        ClipsAllBodyTypes,
        PermanentlyIntangible
    }

    public static class Constants
    {
        /// <summary>
        /// Half of one 8192-subpixel sector.
        /// </summary>
        public const int MaximumClipDistanceSubPx = 4096;

        public const float SurfaceFrictionGeneric = 0.75f;
        public const float SurfaceFrictionIce = 0.94f;
        /// <summary>
        /// At 32 per frame, a fall from rest hits TerminalVelocity (1792) after 56 frames.
        /// </summary>
        public const int GravitySubPixelsPerFrameSquared = 32;
        public const int GravityAccumulatorStart = 0;
        public const int WallPushForce = 9999;
        public const int DefaultPushForce = 10;
        public const int TerminalVelocity = 1792;

        /// <summary>
        /// 256 subpixels under one sector width.
        /// </summary>
        public const int GlobalMaxVelocity = 7936;

        public const int ShockwavePushForce = 600;

        public const int ShockwaveVelocity = 384;
    }

    public enum Corners
    {
        None = 0,
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 3,
        BottomRight = 4
    }

    /// <summary>
    /// Type of force applied when one body moves into something else
    /// </summary>
    public enum Forces 
    {
        Zero = 0,
        Resting = 1,
        RestingCarry = 2,
        RestingBash = 3,
        LightPush = 4,
        StrongPush = 5,
        Immobile = 6
    }

    public enum FrictionLevels
    {
        DryStone,
        Ice
    }

    /// <summary>
    /// Sectors call this when they find a collided body
    /// </summary>
    public interface IIntersectionConsumer
    {
        void HandleIntersection(Body collidedBody);
    }

    public interface IOffsetProvider
    {
        PointSubPx PositionSubPx { get; }
    }

    public delegate void KinematicMovedEventHandler(object sender, KinematicMovedEventArgs ea);

    public enum KinematicMovingTypes
    {
        Stationary,
        MovingPinned,
        MovingFree
    }

    public delegate void LandEventHandler(KinematicBody landingBody, KinematicBody newFloor, int speed, bool inStack);

    public enum MovementTypes
    {
        /// <summary>
        /// First member, so this is the MovementType of a newly built MoveOperation that nobody has
        /// set.
        /// </summary>
        UNKNONWN,
        Mechanical,
        Push,
        PushTest,
        Bash,
        Carry,
        ConveyorCarry,
        Slide,
        Fall,
        Lift,
        DynamicClip,
        StateChange
    }

    public delegate void RoomBoundsEventHandler(Body leavingBody, RoomBoundsState myState, Directions leaveDirection);

    public delegate void RotateEventHandler(RotationDirections rotation, int speed, bool ignoreKinematics);
    public delegate void SquishResolveEventHandler(DynamicBody dynamicBody, int dx, int dy);
}
