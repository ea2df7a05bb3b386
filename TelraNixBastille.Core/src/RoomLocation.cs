namespace TelraNix.Bastille
{
    /// <summary>
    /// A cell of a room on one of its layers.
    /// </summary>
    public struct RoomLocation {
        public int X;
        public int Y;
        public RoomLayers Layer;

        public RoomLocation(int x, int y, RoomLayers layer) {
            X = x;
            Y = y;
            Layer = layer;
        }
        /// <summary>
        /// The neighbouring cell on the same layer; Up decreases Y.
        /// </summary>
        public RoomLocation Offset(Directions d) {
            switch(d) {
                case Directions.Up: return new RoomLocation(X, Y - 1, Layer);
                case Directions.Down: return new RoomLocation(X, Y + 1, Layer);
                case Directions.Left: return new RoomLocation(X - 1, Y, Layer);
                case Directions.Right: return new RoomLocation(X + 1, Y, Layer);
                default: return this;
            }
        }
    }
}
