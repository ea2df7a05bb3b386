using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using TelraNix.Bastille.Input;
using XnaVector = Microsoft.Xna.Framework.Vector2;

namespace TelraNix.Bastille.UI
{
    /// <summary>
    /// Represents an event handler method for slider menu item events.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="value">The newly selected value of the slider.</param>
    public delegate void SliderMenuItemValueChangedHandler(Object sender, int value);

    /// <summary>
    /// A menu item holding a whole number from Minimum to Maximum. Left and right step it by one
    /// and raise ValueChanged; setting Value does not.
    /// </summary>
    public class SliderMenuItem : MenuItem
    {
        const int NotchWidthPx = 16;

        readonly int Minimum;
        readonly int Maximum;
        int _value;

        public event SliderMenuItemValueChangedHandler ValueChanged;

        public SliderMenuItem(string text, int minimum, int maximum, int value) : base(text)
        {
            Minimum = minimum;
            Maximum = maximum;
            Value = value;
        }

        public int Value
        {
            get { return _value; }
            set { _value = MathHelper.Clamp(value, Minimum, Maximum); }
        }

        public override void HandleDirection(Directions direction)
        {
            int old = _value;
            if (direction == Directions.Left)
                Value = _value - 1;
            else if (direction == Directions.Right)
                Value = _value + 1;

            if (_value != old)
            {
                if (ValueChanged != null)
                    ValueChanged(this, _value);
            }
        }

        public override void DrawMe(MenuControl control, Graphics.RenderGroup rg, PointPx position, bool selected)
        {
            base.DrawMe(control, rg, position, selected);

            // One notch per step after the widest item's text; filled notches show the value.
            int x = position.X + control.SizeOfItems.X - (Maximum - Minimum) * NotchWidthPx;
            for (int i = Minimum; i < Maximum; i++)
            {
                var color = i < _value ? (selected ? Color.Gold : Color.DarkGoldenrod) : Color.DimGray;
                rg.DrawSolidRectangle(new Rectangle(x, position.Y + Control.TextHeightPx / 4, NotchWidthPx - 4, Control.TextHeightPx / 2), color, SpriteLayers.UIText);
                x += NotchWidthPx;
            }
        }

        public override void Measure(out PointPx size)
        {
            base.Measure(out size);
            size = size + new PointPx(32 + (Maximum - Minimum) * NotchWidthPx, 0);
        }
    }
}
