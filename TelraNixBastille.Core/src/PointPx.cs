namespace TelraNix.Bastille
{
    /// <summary>
    /// A position or offset in screen pixels.
    /// </summary>
    public struct PointPx {
        public int X;
        public int Y;

        public PointPx(int x, int y) {
            X = x;
            Y = y;
        }
        public static PointPx operator +(PointPx a, PointPx b) {
            return new PointPx(a.X + b.X, a.Y + b.Y);
        }
    }
}
