/*
 * Single-line label in the tiny font whose draw position is recomputed whenever its text or
 * position changes. Left justification insets the text by 4 pixels, and center justification
 * splits the leftover width evenly.
 */
using System;
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille.UI
{
    class TinyLabel : Control
    {
        readonly Justify Justify;
        public Color TextColor;
        PointPx _drawPosition;
        int _textWidth;

        public string Text 
        {
            get { return _text; }
            set
            {
                _text = value;

                // Null becomes an empty string, so measuring and drawing never see null.
                if (_text == null)
                    _text = String.Empty;

                _textWidth = Scribe.GetStringWidthInPixels(_text, Fonts.TinyFont);
                // The width has changed, so the centered x position must be recomputed.
                OnPositionChanged();
            }
        } string _text;

        protected override void OnPositionChanged()
        {
            // Every justification draws the text 4 pixels below the control's top.
            const int descent = 4;
            int x = 4;

            if (this.Justify == Justify.Center)
            {
                // text is not evenly divisible by 2 and causes rendering artifacts if not padded (which is ugly)
                if (_textWidth % 2 != 0)
                    _textWidth += 1;

                // Example: a Width of 100 and text 37 pixels wide is padded to 38, giving x = 31.
                // Text wider than Width makes x negative.
                x = (Width - _textWidth) / 2;
            }
            else if (this.Justify == Justify.Right)
            {
                throw new NotImplementedException();
            }

            _drawPosition = new PointPx(TopLeftPosition.X + x, TopLeftPosition.Y + descent);
        }

        public TinyLabel(Justify justify = Justify.Left)
        {
            this.Justify = justify;
        }

        protected override void DrawMe(Graphics.RenderGroup rg)
        {
            // _text is null only until Text is first set.
            if (_text != null)
            {
                rg.DrawString(_text, _drawPosition, TextColor, Fonts.TinyFont, 1, TextLayouts.LeftJustified, SpriteLayers.UIText);
            }
        }
    }
}
