namespace TelraNix.Bastille
{
    static class Constants
    {
        /// <summary>
        /// The extension of a world file.
        /// </summary>
        public const string WorldFilenameSuffix = ".maaap2";
    }
}
