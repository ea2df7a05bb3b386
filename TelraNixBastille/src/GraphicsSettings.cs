namespace TelraNix.Bastille
{
    /// <summary>
    /// How the game's window is shown.
    /// </summary>
    public class GraphicsSettings
    {
        public GraphicsSettings()
        {
            ResolutionMode = ResolutionModes.Windowed;
        }

        public ResolutionModes ResolutionMode { get; set; }
    }
}
