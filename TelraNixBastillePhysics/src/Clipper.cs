/*
 * Turns a kinematic body's ClippingModes value into yes-or-no answers about which kinds of body it
 * stops. Clips picks the answer that applies to one body by that body's runtime type.
 */
namespace TelraNix.Bastille.Physics
{
    /// <summary>
    /// Which bodies a kinematic body stops, read from its ClippingModes. Weighted kinematics are
    /// the free-moving ones; dynamics with zero mass are clipped only by walls that clip all body
    /// types.
    /// </summary>
    public class Clipper
    {
        private readonly ClippingModes Mode;

        public Clipper(ClippingModes mode)
        {
            Mode = mode;
        }

        public bool ClipsDynamics
        {
            get { return Mode == ClippingModes.ClipsWeightedBodiesOnly || Mode == ClippingModes.ClipsAllBodyTypes; }
        }

        public bool ClipsMasslessDynamics
        {
            get { return Mode == ClippingModes.ClipsAllBodyTypes; }
        }

        public bool ClipsWeightedKinematics
        {
            get { return Mode == ClippingModes.ClipsWeightedBodiesOnly || Mode == ClippingModes.ClipsKinematicsOnly || Mode == ClippingModes.ClipsAllBodyTypes; }
        }

        public bool ClipsNonWeightedKinematics
        {
            get { return Mode == ClippingModes.ClipsKinematicsOnly || Mode == ClippingModes.ClipsAllBodyTypes; }
        }

        public bool ClipsNothing
        {
            // ClipsMasslessDynamics is left out because it is true only when ClipsDynamics is.
            get { return !ClipsDynamics && !ClipsWeightedKinematics && !ClipsNonWeightedKinematics; }
        }

        /// <summary>
        /// A dynamic body needs ClipsDynamics and, if it is massless, ClipsMasslessDynamics too. A
        /// kinematic counts as weighted only when it is MovingFree, and any other Body subclass is
        /// never clipped. For example, ClipsWeightedBodiesOnly stops a free-moving kinematic but
        /// not a pinned one.
        /// </summary>
        public bool Clips(Body body)
        {
            DynamicBody dynamicBody = body as DynamicBody;
            if (dynamicBody != null)
                return ClipsDynamics && (!dynamicBody.HasZeroMass || ClipsMasslessDynamics);

            KinematicBody kinematicBody = body as KinematicBody;
            if (kinematicBody != null)
                return kinematicBody.MovingType == KinematicMovingTypes.MovingFree ? ClipsWeightedKinematics : ClipsNonWeightedKinematics;

            return false;
        }
    }
}
