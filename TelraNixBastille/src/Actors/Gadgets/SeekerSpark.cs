/*
 * Spark actor created for a lightning machine. It starts 8 units out from the machine on the side
 * the machine faces, and raises ConductorFound when the body's BeforeClip event reports contact
 * with a body tagged as a Conductor. The body is 7 by 7 and has zero mass. SetIntention is empty,
 * so the spark adds no intention of its own.
 */
using TelraNix.Bastille.Physics;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using TelraNix.Bastille.LevelData;

namespace TelraNix.Bastille.Actors.Gadgets
{
    /// <summary>
    /// Translates a Lightning machine's impulse into a seeker spark.
    /// </summary>
    internal partial class SeekerSpark : DynamicActor
    {
        public event ConductorEventHandler ConductorFound;

        private readonly LightningMachine HostMachine;
        private readonly Palms StartPosition;

        #region Constructor

        public SeekerSpark(LightningMachine hostMachine)
            : base(false, true)
        {
            HostMachine = hostMachine;

            Body.SetDimensions(new Palms(7, 7));

            DynamicBody.HasZeroMass = true;
            DynamicBody.BeforeClip += new ClipEventHandler(Body_Clipped);

            var p = HostMachine.WorldPosition;
            switch (HostMachine.Direction)
            {
                // Up adds 8 to Y, so a machine at (10, 20) facing Up starts the spark at (10, 28),
                // and one facing Left starts it at (2, 20).
                case Directions.Up: StartPosition = new Palms(p.X, p.Y + 8); break;
                case Directions.Down: StartPosition = new Palms(p.X, p.Y - 8); break;
                case Directions.Left: StartPosition = new Palms(p.X - 8, p.Y); break;
                case Directions.Right: StartPosition = new Palms(p.X + 8, p.Y); break;
            }
            GoToStartPosition();
        }

        /// <summary>
        /// The event is invoked directly, so a handler must be subscribed to ConductorFound before
        /// the spark can clip a conductor.
        /// </summary>
        private void Body_Clipped(Body movingBody, Body collidedBody, Directions direction)
        {
            if (collidedBody.Tag is Conductor)
                ConductorFound(collidedBody.Tag as Conductor);
        }

        #endregion

        #region Intention

        public override void SetIntention()
        {
        }

        #endregion
    }
}
