using Microsoft.Xna.Framework.Graphics;

namespace TelraNix.Bastille.Graphics
{
    /// <summary>
    /// A font the game draws text with.
    /// </summary>
    public class Font
    {
        public Font(SpriteFont spriteFont)
        {
            SpriteFont = spriteFont;
        }

        public SpriteFont SpriteFont { get; private set; }
    }
}
