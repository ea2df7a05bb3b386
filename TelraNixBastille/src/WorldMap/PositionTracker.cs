using System.Collections.Generic;
using TelraNix.Bastille.LevelData;

namespace TelraNix.Bastille.WorldMap
{
    /// <summary>
    /// Where the player is on the world map, and where its doors are.
    /// </summary>
    public class PositionTracker
    {
        private readonly Dictionary<DoorTypes, MapPosition> _doors;

        public PositionTracker(MapPosition currentPosition, SequenceMap seqMap, Dictionary<DoorTypes, MapPosition> doors)
        {
            CurrentPosition = currentPosition;
            SeqMap = seqMap;
            _doors = doors;
        }

        public MapPosition CurrentPosition { get; private set; }
        public SequenceMap SeqMap { get; private set; }

        /// <summary>
        /// The first step from a room toward the room holding a door of that type: across first,
        /// then up or down. None when there is no such door or the room holds it.
        /// </summary>
        public Directions GetCourseFor(MapPosition from, DoorTypes doorType)
        {
            MapPosition door;
            if (!_doors.TryGetValue(doorType, out door))
                return Directions.None;
            if (door.X != from.X)
                return door.X < from.X ? Directions.Left : Directions.Right;
            if (door.Y != from.Y)
                return door.Y < from.Y ? Directions.Up : Directions.Down;
            return Directions.None;
        }
    }
}
