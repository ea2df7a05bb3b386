namespace TelraNix.Bastille.Physics.Kinematics
{
    /// <summary>
    /// Stores all directions, speeds, accelerations, and other settings to apply to the next move tick of a body
    /// </summary>
    public class MoveOperation
    {
        public Directions Direction;
        public int Speed;           // Subpixels per frame
        /// <summary>
        /// In the same units as the gravity constant. At 32, a body starting from rest reaches 1792
        /// after 56 frames.
        /// </summary>
        public int Acceleration;    // Subpixels per frame per frame
        public Forces Force;
        public MovementTypes MovementType;

        public override string ToString()
        {
            return this.Direction + ", speed " + this.Speed + ", acc " + this.Acceleration + ", " + this.Force;
        }
    }
}
