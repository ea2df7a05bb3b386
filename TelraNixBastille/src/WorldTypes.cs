/*
 * Public enum with two world kinds, System and Custom, where the default value zero is System.
 */
namespace TelraNix.Bastille
{
    public enum WorldTypes
    {
        System,
        Custom
    }
}
