/*
 * Declares the shared value sets for direction, rotation, room bounds, room layer, envelope stage,
 * foot support and movement axis; none of them carries behavior.
 */
namespace TelraNix.Bastille {

    /// <summary>
    /// Four cardinal directions.
    /// Diagonals not supported.
    /// </summary>
    public enum Directions {
        None,
        Up,
        Down,
        Left,
        Right,
        /// <summary>
        /// The compass names reuse the values of Up, Down, Left and Right, so they compare equal
        /// and match the same switch cases.
        /// </summary>
        North = Up,
        South = Down,
        West = Left,
        East = Right,
    }
    public enum RotationDirections {
        None,
        Clockwise,
        Counterclockwise,
        Neutral,
    };
    public enum RoomBoundsState : int {
        WithinRoom,
        PartiallyLeavingRoom,
        CompletelyLeftRoom,
    }
    public enum RoomLayers : int {
        Backdrop = -1,
        Main = 0,
        Mechanism = 1,
    }
    public enum EnvelopeStages {
        Delay,
        Attack,
        Hold,
        Release,
        Complete,
    }
    public enum FeetSupportedStatuses {
        NeitherFoot,
        LeftFootOnly,
        RightFootOnly,
        BothFeet,
    }
    public enum MovementAxis : int {
        X,
        Y,
    }
}
