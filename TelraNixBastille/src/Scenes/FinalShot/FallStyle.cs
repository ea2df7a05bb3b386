/*
 * Enumerates three fall styles, Descend, TiltLeft and TiltRight, numbered zero to two.
 */
namespace TelraNix.Bastille.Scenes.FinalShot
{
    enum FallStyle
    {
        Descend,
        TiltLeft,
        TiltRight
    }
}
