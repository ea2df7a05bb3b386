using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TelraNix.Bastille.Graphics
{
    /// <summary>
    /// One frame of an Anim: the area of a tile sheet it shows, drawn centred on the draw
    /// position moved by Offset.
    /// </summary>
    public class SingleFrame
    {
        public SingleFrame(Texture2D texture, Rectangle source, PointPx offset)
        {
            Texture = texture;
            Source = source;
            Offset = offset;
        }

        public Texture2D Texture { get; private set; }
        public Rectangle Source { get; private set; }
        public PointPx Offset { get; private set; }
    }
}
