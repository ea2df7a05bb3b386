using System;
using Microsoft.Xna.Framework;
using TelraNix.Bastille.Graphics;

namespace TelraNix.Bastille.UI
{
    /// <summary>
    /// One row of a Menu. Choosing it raises Selected; unless DoesNotCloseMenu is set, the menu
    /// control closes afterwards.
    /// </summary>
    public class MenuItem
    {
        public MenuItem(string text)
        {
            Text = text;
        }

        public string Text { get; set; }
        public object Tag { get; set; }
        public bool DoesNotCloseMenu { get; set; }

        public event EventHandler Selected;

        internal void Select()
        {
            if (Selected != null)
                Selected(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called with Left or Right while the item is under the cursor.
        /// </summary>
        public virtual void HandleDirection(Directions direction)
        {
        }

        public virtual void DrawSelectionRectangle(MenuControl control, RenderGroup rg, PointPx position)
        {
            PointPx size;
            Measure(out size);
            rg.DrawSolidRectangle(new Rectangle(position.X, position.Y, size.X, Control.TextHeightPx), MenuControl.CursorColor, SpriteLayers.UICursorBox);
        }

        public virtual void DrawMe(MenuControl control, RenderGroup rg, PointPx position, bool selected)
        {
            var color = selected ? Color.White : Color.Gray;
            rg.DrawStringShadowed(Text, position, color, position + new PointPx(2, 2), Color.Black, Fonts.Vinque, 1, right: 0, layer: SpriteLayers.UIText);
        }

        public virtual void Measure(out PointPx size)
        {
            size = new PointPx(Scribe.GetStringWidthInPixels(Text, Fonts.Vinque), Control.TextHeightPx);
        }
    }
}
