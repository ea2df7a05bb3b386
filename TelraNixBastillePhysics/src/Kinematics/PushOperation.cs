using System;
using System.Collections.Generic;

namespace TelraNix.Bastille.Physics.Kinematics
{
    /// <summary>
    /// One kinematic body pushing in a direction with a force. Cascading hands the same push on to
    /// a body in the way; every push of one cascade shares the list of bodies it has reached, so
    /// when the whole push goes through they all move together.
    /// </summary>
    internal class PushOperation
    {
        /// <summary>
        /// Cascades made since CollisionService last reset it at the start of a frame; a push
        /// that keeps cascading past the limit means bodies pushing each other in a loop.
        /// </summary>
        public static int WatchdogCounter { get; set; }
        private const int WatchdogLimit = 10000;

        private readonly List<KinematicBody> _pushedBodies;

        public KinematicBody Body { get; private set; }
        public Directions Direction { get; private set; }
        public int Speed { get; private set; }
        public Forces Force { get; private set; }

        public PushOperation(KinematicBody body, Directions direction, int speed, Forces force)
        {
            Body = body;
            Direction = direction;
            Speed = speed;
            Force = force;
            _pushedBodies = new List<KinematicBody> { body };
        }

        private PushOperation(PushOperation source, KinematicBody body)
        {
            Body = body;
            Direction = source.Direction;
            Speed = source.Speed;
            Force = source.Force;
            _pushedBodies = source._pushedBodies;
            _pushedBodies.Add(body);
        }

        public IList<KinematicBody> PushedBodies { get { return _pushedBodies; } }

        public PushOperation Cascade(KinematicBody nextBody)
        {
            WatchdogCounter++;
            if (WatchdogCounter > WatchdogLimit)
                throw new InvalidOperationException("Push cascade watchdog tripped at " + nextBody);
            return new PushOperation(this, nextBody);
        }
    }
}
