using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TelraNix.Bastille.Graphics
{
    /// <summary>
    /// Gathers the draws of one frame, each with a SpriteLayers value, and draws them in
    /// Execute sorted by layer. Layers are sorted backwards: a larger value is further back, so
    /// a smaller value is drawn over a larger one. Draws on the same layer keep their order.
    /// </summary>
    public class RenderGroup
    {
        private struct DrawCommand
        {
            public Texture2D Texture;
            public SpriteFont Font;
            public string Text;
            public Rectangle? Source;
            public Rectangle? Destination;
            public Vector2 Position;
            public Color Color;
            public float Rotation;
            public Vector2 Origin;
            public float Scale;
            public SpriteEffects Effects;
            public SpriteLayers Layer;
            public int Order;
        }

        private static Texture2D _pixel;
        private readonly List<DrawCommand> _commands = new List<DrawCommand>();

        /// <summary>
        /// Layers the scene asks to leave out of this frame.
        /// </summary>
        public LayerRenderMask RenderMask;

        public void DrawSprite(Texture2D texture, Rectangle? source, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, SpriteLayers layer)
        {
            Add(new DrawCommand
            {
                Texture = texture,
                Source = source,
                Position = position,
                Color = color,
                Rotation = rotation,
                Origin = origin,
                Scale = scale,
                Effects = effects,
                Layer = layer,
            });
        }

        /// <summary>
        /// position is the top of the text; with TextLayouts.Centered its X is the text's middle.
        /// </summary>
        public void DrawString(string text, PointPx position, Color color, Font font, int scale, TextLayouts layout, SpriteLayers layer)
        {
            int x = position.X;
            if (layout == TextLayouts.Centered)
                x -= MeasureWidth(text, font, scale) / 2;
            AddString(text, new Vector2(x, position.Y), color, font, scale, layer);
        }

        /// <summary>
        /// Draws the shadow first and the text over it on the same layer. With right = 1 the text
        /// ends at position's X instead of starting there.
        /// </summary>
        public void DrawStringShadowed(string text, PointPx position, Color color, PointPx shadowPosition, Color shadowColor, Font font, int scale, int right, SpriteLayers layer)
        {
            int shift = right == 1 ? -MeasureWidth(text, font, scale) : 0;
            AddString(text, new Vector2(shadowPosition.X + shift, shadowPosition.Y), shadowColor, font, scale, layer);
            AddString(text, new Vector2(position.X + shift, position.Y), color, font, scale, layer);
        }

        public void DrawSolidRectangle(Rectangle area, Color color, SpriteLayers layer)
        {
            Add(new DrawCommand { Destination = area, Color = color, Layer = layer });
        }

        /// <summary>
        /// Draws everything gathered, back to front, into a batch the caller has begun, then
        /// empties the group for the next frame.
        /// </summary>
        public void Execute(SpriteBatch spriteBatch)
        {
            _commands.Sort((a, b) => a.Layer != b.Layer ? b.Layer.CompareTo(a.Layer) : a.Order.CompareTo(b.Order));
            foreach (DrawCommand c in _commands)
            {
                if (c.Text != null)
                {
                    spriteBatch.DrawString(c.Font, c.Text, c.Position, c.Color, 0f, Vector2.Zero, c.Scale, SpriteEffects.None, 0f);
                }
                else if (c.Destination.HasValue)
                {
                    if (_pixel == null || _pixel.GraphicsDevice != spriteBatch.GraphicsDevice)
                    {
                        _pixel = new Texture2D(spriteBatch.GraphicsDevice, 1, 1);
                        _pixel.SetData(new[] { Color.White });
                    }
                    spriteBatch.Draw(_pixel, c.Destination.Value, c.Color);
                }
                else
                {
                    spriteBatch.Draw(c.Texture, c.Position, c.Source, c.Color, c.Rotation, c.Origin, c.Scale, c.Effects, 0f);
                }
            }
            _commands.Clear();
        }

        private void AddString(string text, Vector2 position, Color color, Font font, int scale, SpriteLayers layer)
        {
            Add(new DrawCommand { Text = text, Font = font.SpriteFont, Position = position, Color = color, Scale = scale, Layer = layer });
        }

        private void Add(DrawCommand command)
        {
            command.Order = _commands.Count;
            _commands.Add(command);
        }

        private static int MeasureWidth(string text, Font font, int scale)
        {
            return Scribe.GetStringWidthInPixels(text, font) * scale;
        }
    }
}
