namespace TelraNix.Bastille.WorldMap
{
    /// <summary>
    /// Which sequence of rooms a room is in, and the zone of that sequence (null when none).
    /// </summary>
    public class SequenceID
    {
        public SequenceID(ZoneInstance zone)
        {
            MyZone = zone;
        }

        public ZoneInstance MyZone { get; private set; }
    }
}
