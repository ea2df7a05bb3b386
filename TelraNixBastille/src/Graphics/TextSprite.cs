using Microsoft.Xna.Framework;

namespace TelraNix.Bastille.Graphics
{
    /// <summary>
    /// A line (or block) of text drawn with one Font at a position, optionally centred on that
    /// position and shadowed.
    /// </summary>
    public class TextSprite
    {
        /// <summary>
        /// Center(line) puts the text on rows this many pixels apart: 30 rows fill the screen.
        /// </summary>
        private const int LineHeightPx = 32;
        private static readonly PointPx ShadowOffset = new PointPx(2, 2);

        public TextSprite(Font font)
        {
            Font = font;
            DrawColor = Color.White;
        }

        public Font Font { get; private set; }
        public string Text { get; set; }
        public Color DrawColor { get; set; }
        public PointPx DrawPosition { get; set; }
        public bool Shadowed { get; set; }

        /// <summary>
        /// When set, DrawPosition is the middle of the text's top edge instead of its top left,
        /// and each line is centred under it.
        /// </summary>
        public bool Centered { get; set; }

        /// <summary>
        /// Centres the text across the screen on the given row.
        /// </summary>
        public void Center(int line)
        {
            Centered = true;
            DrawPosition = new PointPx(Screen.Width / 2, line * LineHeightPx);
        }

        public void Draw(RenderGroup rg)
        {
            if (string.IsNullOrEmpty(Text))
                return;

            if (!Centered)
            {
                DrawLine(rg, Text, DrawPosition);
                return;
            }

            // Each line is centred on its own.
            string[] lines = Text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                int x = DrawPosition.X - Scribe.GetStringWidthInPixels(lines[i], Font) / 2;
                DrawLine(rg, lines[i], new PointPx(x, DrawPosition.Y + i * Font.SpriteFont.LineSpacing));
            }
        }

        private void DrawLine(RenderGroup rg, string text, PointPx pos)
        {
            if (Shadowed)
                rg.DrawStringShadowed(text, pos, DrawColor, pos + ShadowOffset, Color.Black, Font, 1, right: 0, layer: SpriteLayers.UIText);
            else
                rg.DrawString(text, pos, DrawColor, Font, 1, TextLayouts.LeftJustified, SpriteLayers.UIText);
        }
    }
}
