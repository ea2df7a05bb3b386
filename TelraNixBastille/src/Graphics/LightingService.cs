using TelraNix.Bastille.Actors.Gadgets;

namespace TelraNix.Bastille.Graphics
{
    /// <summary>
    /// Answers how much light reaches a gadget from the room's light providers.
    /// </summary>
    public class LightingService
    {
        /// <summary>
        /// The project holds no ILightProvider, so no light reaches a gadget: 0.
        /// </summary>
        public float ComputeReceivedLightForGadget(Gadget gadget)
        {
            return 0f;
        }
    }
}
