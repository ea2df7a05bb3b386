namespace TelraNix.Bastille
{
    /// <summary>
    /// A position or size in palms, the world unit (a K-grid is 8 palms).
    /// </summary>
    public struct Palms {
        public int X;
        public int Y;

        public Palms(int x, int y) {
            X = x;
            Y = y;
        }
    }
}
