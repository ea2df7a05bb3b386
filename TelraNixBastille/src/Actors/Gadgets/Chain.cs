using System.Collections.Generic;
using System.Linq;

namespace TelraNix.Bastille.Actors.Gadgets
{
    /// <summary>
    /// A chain turns at the sum of the torques its drivers apply, and tells each of them that
    /// rate.
    /// </summary>
    public class Chain
    {
        private readonly Dictionary<IChainNode, int> _torques = new Dictionary<IChainNode, int>();

        public void SetTorque(IChainNode node, int torque)
        {
            _torques[node] = torque;
            int rate = _torques.Values.Sum();
            foreach (IChainNode n in _torques.Keys)
                n.SetRotationRate(rate);
        }
    }
}
