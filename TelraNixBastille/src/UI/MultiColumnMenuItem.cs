/*
 * Menu row showing several text columns. Column 0 is the base MenuItem Text and the remaining
 * columns live in ExtraColumns. Drawing places middle columns at equal width slices shifted 64
 * pixels right and right-aligns the last column at the item's right edge. Measure adds each
 * column's text width plus 64 pixels of padding.
 */
using TelraNix.Bastille.Graphics;
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille.UI
{
    public class MultiColumnMenuItem : MenuItem
    {
        public readonly int ColumnCount;
        readonly string[] ExtraColumns;

        /// <summary>
        /// columnCount must be at least 1, because 0 asks for an array of size -1, which throws
        /// OverflowException.
        /// </summary>
        public MultiColumnMenuItem(int columnCount) : base("")
        {
            this.ColumnCount = columnCount;
            ExtraColumns = new string[columnCount - 1];
        }

        /// <summary>
        /// Index 0 maps to Text and index n maps to ExtraColumns[n - 1]. Indexes below 0, or at
        /// ColumnCount and above, throw IndexOutOfRangeException.
        /// </summary>
        public string this[int index]
        {
            get
            {
                if (index == 0)
                    return Text;

                return ExtraColumns[index - 1];
            }
            set
            {
                if (index == 0)
                {
                    Text = value;
                    return;
                }

                ExtraColumns[index - 1] = value;
            }
        }

        public override void DrawSelectionRectangle(MenuControl control, RenderGroup rg, PointPx position)
        {
            // The highlight spans the full item width but is only one text line tall.
            rg.DrawSolidRectangle(new Rectangle(position.X, position.Y, control.SizeOfItems.X, Control.TextHeightPx), MenuControl.CursorColor, SpriteLayers.UICursorBox);
        }

        public override void DrawMe(MenuControl control, RenderGroup rg, PointPx position, bool selected)
        {
            base.DrawMe(control, rg, position, selected);

            int columnWidth = control.SizeOfItems.X / ColumnCount;
            var color = selected ? Color.White : Color.Gray;
            // Example: a width of 600 with 3 columns gives a columnWidth of 200, so column 1
            // starts at x + 264 and the last column is right-aligned at x + 600.
            var columnPos = position + new PointPx(columnWidth + 64, 0);
            for (int i = 1; i < ColumnCount; ++i)
            {
                string text = this[i];
                // The last column ignores the running offset: it is moved to the right edge and
                // drawn right-justified (right: 1).
                if (i == ColumnCount - 1)
                {
                    columnPos = position + new PointPx(control.SizeOfItems.X, 0);
                }

                if (!string.IsNullOrWhiteSpace(text))
                {
                    rg.DrawStringShadowed(text, columnPos, color, columnPos + new PointPx(2, 2), Color.Black, Fonts.Vinque, 1, right: i == ColumnCount - 1 ? 1 : 0, layer: SpriteLayers.UIText);
                }

                columnPos += new PointPx(columnWidth, 0);
            }
        }

        /// <summary>
        /// Padding of 64 is added once for the base text and once per extra column, and a blank
        /// column adds only that padding. For example, a base width of 100 plus one extra column 50
        /// wide gives 100 + 64 + 114 = 278.
        /// </summary>
        public override void Measure(out PointPx size)
        {
            base.Measure(out size);
            size = size + new PointPx(64, 0);
            for (int i = 1; i < ColumnCount; ++i)
            {
                string text = this[i];
                PointPx extra;
                if (string.IsNullOrWhiteSpace(text))
                {
                    extra = new PointPx(64, 0);
                }
                else
                {
                    extra = new PointPx(Scribe.GetStringWidthInPixels(text, Fonts.Vinque) + 64, 0);
                }

                size = size + extra;
            }
        }
    }
}
