namespace TelraNix.Bastille
{
    public static class MoveSpeedsExtensions
    {
        /// <summary>
        /// Sub-pixels a frame for each speed; each step doubles the one before, and a palm is 256
        /// sub-pixels, so Fast moves one palm a frame.
        /// </summary>
        public static int ValueInSubpixels(this MoveSpeeds speed)
        {
            switch (speed)
            {
                case MoveSpeeds.VerySlow: return 32;
                case MoveSpeeds.Slow: return 64;
                case MoveSpeeds.Normal: return 128;
                case MoveSpeeds.Fast: return 256;
                case MoveSpeeds.VeryFast: return 512;
                default: return 0;
            }
        }
    }
}
