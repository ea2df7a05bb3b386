/*
 * Turns received light into a switch output. Each SetIntention call asks the screen's lighting
 * service how much light reaches this gadget and compares it with ActivationThreshold. The result
 * drives the lamp, the sprite and the relay. The relay is only written when the lit state changes,
 * so PreviouslyActivated must carry over between frames.
 */
using System.Diagnostics;
using System.Linq;
using TelraNix.Bastille;
using TelraNix.Bastille.Physics;
using Microsoft.Xna.Framework;
using TelraNix.Bastille.Actors.Gadgets;

namespace TelraNix.Bastille.Actors.Beneath
{
    class LightCollector : Switch
    {
        private static readonly Anim UnlitAnim = AnimFactory.CreateSingle(TileSets.Particles, new Rectangle(64, 512, 64, 64));
        private static readonly Anim LitAnim = AnimFactory.CreateSingle(TileSets.Particles, new Rectangle(0, 512, 64, 64));
        private readonly Directions Direction;
        private bool PreviouslyActivated;

        /// <summary>
        /// Set the threshold light cutoff.  Lights far away from the Collector will contribute less than the threshold,
        /// and cause the collector not to activate
        /// </summary>
        public float ActivationThreshold;

        private void SetActive(bool active)
        {
            if (SwitchMode != SwitchModes.On)
            {
                // When SwitchMode is anything but On, the output is inverted, so darkness sends On
                // and light sends Off.
                active = !active;
            }
            Relay.SetStateLocally(active ? ConnectionStates.On : ConnectionStates.Off);
        }

        public override void SetIntention()
        {
            float lightReceived = Screen.LightingService.ComputeReceivedLightForGadget(this);
            // The comparison is strictly greater, so light exactly at the threshold counts as
            // unlit.
            bool activated = lightReceived > ActivationThreshold;

            Lamp.Disabled = !activated;

            if (activated != PreviouslyActivated)
            {
                SetActive(activated);
            }

            Sprite.Animation = activated ? LitAnim : UnlitAnim;
            PreviouslyActivated = activated;

            base.SetIntention();
        }
    }
}
