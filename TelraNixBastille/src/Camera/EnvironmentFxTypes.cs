namespace TelraNix.Bastille.Camera
{
    /// <summary>
    /// The ambient effect a room shows; rooms store it as an int, and None (0) is the default.
    /// </summary>
    public enum EnvironmentFxTypes
    {
        None
    }
}
