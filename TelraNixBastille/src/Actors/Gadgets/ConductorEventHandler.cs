/*
 * A callback that takes a Conductor and returns nothing.
 */
namespace TelraNix.Bastille.Actors.Gadgets
{
    internal delegate void ConductorEventHandler(Conductor conductor);
}
