using TelraNix.Bastille.Actors.Gadgets;

namespace TelraNix.Bastille.Actors
{
    /// <summary>
    /// A gadget that sets its relay; its lamp shows whether it is on. The mode comes from its
    /// thing.
    /// </summary>
    public class Switch : Gadget
    {
        public Switch()
        {
            Lamp = new Lamp();
        }

        public SwitchModes SwitchMode { get { return SourceDef.Thing.SwitchMode; } }
        public Lamp Lamp { get; private set; }
    }
}
