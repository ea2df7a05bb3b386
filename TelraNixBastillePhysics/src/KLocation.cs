namespace TelraNix.Bastille.Physics
{
    /// <summary>
    /// A position in K-grid units (Body.KGridSizeSubPx each; a room cell is two K-grids wide).
    /// </summary>
    public struct KLocation
    {
        public int X;
        public int Y;

        public KLocation(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}
