namespace TelraNix.Bastille
{
    /// <summary>
    /// The lock set a key answers to; a key is handed the room's one security system.
    /// </summary>
    internal class SecuritySystem
    {
    }
}
