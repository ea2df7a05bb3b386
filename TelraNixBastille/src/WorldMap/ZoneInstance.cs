namespace TelraNix.Bastille.WorldMap
{
    /// <summary>
    /// A named zone of the world that rooms belong to.
    /// </summary>
    public class ZoneInstance
    {
        public ZoneInstance(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
