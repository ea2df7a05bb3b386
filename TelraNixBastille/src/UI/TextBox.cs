/*
 * Collects a short typed string from the keyboard. Each frame HandleInput reads the keys newly
 * pressed and maps them through ToChar. It appends each accepted character, or removes one on
 * Backspace, and then lets the base control handle input. SetLength sets both the character limit
 * and the box size. DrawMe shows the text on a dark, partly transparent panel with an underscore
 * after it as a cursor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TelraNix.Bastille.Graphics;

namespace TelraNix.Bastille.UI
{
    /// <summary>
    /// A one-line box for a typed name: letters, digits, space, '-' and '_', up to the length
    /// given to SetLength; Backspace deletes the last character.
    /// </summary>
    class TextBox : Control
    {
        const int CharWidthPx = 16;
        int _length = 16;
        string _text = string.Empty;

        public string Text
        {
            get { return _text; }
            // Null becomes empty, so HandleInput and DrawMe can use Length and concatenation
            // without checks. A text set here that is longer than _length is kept, and typing then
            // adds nothing until Backspace shortens it.
            set { _text = value ?? string.Empty; }
        }

        public void SetLength(int length)
        {
            _length = length;
            // Width allows 16 pixels per character plus 16 for the margins: SetLength(10) gives 10
            // * 16 + 16 = 176 by 40.
            SetSize(length * CharWidthPx + 16, 40);
        }

        public override void HandleInput()
        {
            bool shift = MyController.IsKeyDown(Keys.LeftShift) || MyController.IsKeyDown(Keys.RightShift);
            foreach (Keys key in MyController.GetNewKeys())
            {
                if (key == Keys.Back)
                {
                    if (_text.Length > 0)
                        _text = _text.Substring(0, _text.Length - 1);
                    continue;
                }

                char c = ToChar(key, shift);
                if (c != '\0' && _text.Length < _length)
                    _text += c;
            }
            base.HandleInput();
        }

        static char ToChar(Keys key, bool shift)
        {
            if (key >= Keys.A && key <= Keys.Z)
                return (char)((shift ? 'A' : 'a') + (key - Keys.A));
            if (key >= Keys.D0 && key <= Keys.D9)
                return (char)('0' + (key - Keys.D0));
            if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
                return (char)('0' + (key - Keys.NumPad0));
            if (key == Keys.Space)
                return ' ';
            if (key == Keys.OemMinus || key == Keys.Subtract)
                return shift ? '_' : '-';
            return '\0';
        }

        protected override void DrawMe(RenderGroup rg)
        {
            rg.DrawSolidRectangle(new Rectangle(TopLeftPosition.X, TopLeftPosition.Y, Width, Height), new Color(0, 0, 0, 200), SpriteLayers.UIGraphics);
            rg.DrawString(_text + "_", new PointPx(TopLeftPosition.X + 8, TopLeftPosition.Y + 8), Color.White, Fonts.TinyFont, 1, TextLayouts.LeftJustified, SpriteLayers.UIText);
        }
    }
}
