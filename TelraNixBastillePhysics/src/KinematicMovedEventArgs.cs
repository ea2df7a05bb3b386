using System;

namespace TelraNix.Bastille.Physics
{
    /// <summary>
    /// The move a kinematic body has just finished: its direction and speed in sub-pixels per
    /// frame.
    /// </summary>
    public class KinematicMovedEventArgs : EventArgs
    {
        public Directions Direction { get; private set; }
        public int Speed { get; private set; }

        public KinematicMovedEventArgs(Directions direction, int speed)
        {
            Direction = direction;
            Speed = speed;
        }
    }
}
