/*
 * Enumerates three justifications, Left, Center and Right, implicitly numbered zero to two.
 */
namespace TelraNix.Bastille.UI
{
    enum Justify
    {
        Left,
        Center,
        Right
    }
}
