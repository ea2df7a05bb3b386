namespace TelraNix.Bastille.Physics
{
    /// <summary>
    /// A position or offset in sub-pixels, the physics unit (CollisionService.Init sets how many
    /// make a pixel and a palm).
    /// </summary>
    public struct PointSubPx
    {
        public int X;
        public int Y;

        public PointSubPx(int x, int y)
        {
            X = x;
            Y = y;
        }

        public static PointSubPx operator +(PointSubPx a, PointSubPx b)
        {
            return new PointSubPx(a.X + b.X, a.Y + b.Y);
        }

        public static PointSubPx operator -(PointSubPx a, PointSubPx b)
        {
            return new PointSubPx(a.X - b.X, a.Y - b.Y);
        }
    }
}
