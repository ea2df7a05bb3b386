using System.Collections.Generic;
using TelraNix.Bastille.LevelData;

namespace TelraNix.Bastille.WorldMap
{
    /// <summary>
    /// The sequence of each room of a world map, by map position.
    /// </summary>
    public class SequenceMap
    {
        private static readonly SequenceID NoSequence = new SequenceID(null);
        private readonly Dictionary<MapPosition, SequenceID> _sequences;

        public SequenceMap(Dictionary<MapPosition, SequenceID> sequences)
        {
            _sequences = sequences;
        }

        /// <summary>
        /// A position with no room in a sequence gets a sequence with no zone.
        /// </summary>
        public SequenceID GetSequenceID(MapPosition position)
        {
            SequenceID id;
            return _sequences.TryGetValue(position, out id) ? id : NoSequence;
        }
    }
}
