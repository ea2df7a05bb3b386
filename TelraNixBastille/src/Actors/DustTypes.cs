/*
 * Enumerates two dust variants, CentralHardEdge and CentralSoftEdge, implicitly numbered zero and
 * one.
 */
namespace TelraNix.Bastille.Actors
{
    enum DustTypes
    {
        CentralHardEdge,
        CentralSoftEdge
    }
}
