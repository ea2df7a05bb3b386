/*
 * Keeps a Menu and a cursor index into it, turns controller input into cursor moves and item
 * selection, and draws the menu on a backdrop while it holds exclusive focus. SetMenu and
 * SetCursorPosition change the cursor and raise CursorMoved. HandleInput wraps the cursor around
 * the list, and DrawMe scrolls a window of rows to keep the cursor in view. Selecting an item or
 * pressing Back calls Close, which returns focus to the parent.
 */
using System;
using Microsoft.Xna.Framework;
using TelraNix.Bastille.Graphics;

namespace TelraNix.Bastille.UI
{
    /// <summary>
    /// Shows a Menu centred on the screen while it has focus. Up and down move the cursor, left
    /// and right go to the item under it, OK selects it and Back closes the control.
    /// </summary>
    public class MenuControl : Control
    {
        public static Color CursorColor = new Color(96, 64, 16);

        Menu _menu;
        int _cursorPosition;
        /// <summary>
        /// Index of the top row drawn; it is moved only in DrawMe, so scrolling catches up with the
        /// cursor when the menu is drawn.
        /// </summary>
        int _firstVisible;

        public event EventHandler CursorMoved;

        public MenuItem CurrentMenuItem
        {
            get
            {
                // SetCursorPosition does not check its range, so an out-of-range cursor or an
                // empty menu gives null here.
                if (_menu == null || _cursorPosition < 0 || _cursorPosition >= _menu.Length)
                    return null;
                return _menu[_cursorPosition];
            }
        }

        /// <summary>
        /// The widest item by the summed height of all items.
        /// </summary>
        public PointPx SizeOfItems
        {
            get
            {
                int width = 0, height = 0;
                for (int i = 0; _menu != null && i < _menu.Length; i++)
                {
                    PointPx size;
                    _menu[i].Measure(out size);
                    width = Math.Max(width, size.X);
                    height += size.Y;
                }
                return new PointPx(width, height);
            }
        }

        public void SetMenu(Menu menu, bool resetCursor)
        {
            _menu = menu;
            // Without a reset the old position is kept if it still fits the new menu; a position
            // past its end starts over at 0.
            if (resetCursor || _cursorPosition >= menu.Length)
            {
                _cursorPosition = 0;
                _firstVisible = 0;
            }
            OnCursorMoved();
        }

        public void SetCursorPosition(int position)
        {
            _cursorPosition = position;
            OnCursorMoved();
        }

        void OnCursorMoved()
        {
            if (CursorMoved != null)
                CursorMoved(this, EventArgs.Empty);
        }

        public override void HandleInput()
        {
            if (_menu != null && _menu.Length > 0)
            {
                Directions dir = MyController.Cursor.GetSmartDirection();
                // Moves wrap around: with 3 items, Up from 0 gives (0 + 3 - 1) % 3 = 2, and Down
                // from 2 gives 0.
                if (dir == Directions.Up)
                    SetCursorPosition((_cursorPosition + _menu.Length - 1) % _menu.Length);
                else if (dir == Directions.Down)
                    SetCursorPosition((_cursorPosition + 1) % _menu.Length);
                else if (dir == Directions.Left || dir == Directions.Right)
                    CurrentMenuItem.HandleDirection(dir);

                if (MyController.IsActionNew(PlayerActions.OK))
                {
                    var item = CurrentMenuItem;
                    item.Select();
                    if (!item.DoesNotCloseMenu)
                        Close();
                    // Returning here keeps Back from being read in the same frame as OK.
                    return;
                }
            }

            if (MyController.IsActionNew(PlayerActions.Back))
                Close();

            base.HandleInput();
        }

        /// <summary>
        /// A menu taller than the screen shows the rows around the cursor.
        /// </summary>
        protected override void DrawMe(RenderGroup rg)
        {
            // A menu that has handed focus on, to a settings submenu say, is not drawn until focus
            // comes back.
            if (_menu == null || !HasExclusiveFocus)
                return;

            int headerHeight = string.IsNullOrEmpty(_menu.Header) ? 0 : TextHeightPx * 2;
            // Counts the rows that fit within 128 pixels of margin above and below: with a header,
            // (960 - 256 - 80) / 40 = 15; without one, 17.
            int maxRows = (Screen.Height - 256 - headerHeight) / TextHeightPx;
            // With maxRows 15 and the cursor moved to 20, _firstVisible becomes 6 and rows 6 to 20
            // are drawn.
            if (_cursorPosition < _firstVisible)
                _firstVisible = _cursorPosition;
            else if (_cursorPosition >= _firstVisible + maxRows)
                _firstVisible = _cursorPosition - maxRows + 1;
            int lastVisible = Math.Min(_menu.Length, _firstVisible + maxRows);

            PointPx size = SizeOfItems;
            int height = Math.Min(size.Y, maxRows * TextHeightPx);
            var pos = new PointPx((Screen.Width - size.X) / 2, (Screen.Height - height - headerHeight) / 2);
            rg.DrawSolidRectangle(new Rectangle(pos.X - 48, pos.Y - 32, size.X + 96, height + headerHeight + 64), new Color(0, 0, 0, 200), SpriteLayers.UIBackdrop);

            if (headerHeight > 0)
            {
                var headerPos = new PointPx((Screen.Width - Scribe.GetStringWidthInPixels(_menu.Header, Fonts.Vinque)) / 2, pos.Y);
                rg.DrawStringShadowed(_menu.Header, headerPos, Color.Gold, headerPos + new PointPx(2, 2), Color.Black, Fonts.Vinque, 1, right: 0, layer: SpriteLayers.UIText);
                pos = new PointPx(pos.X, pos.Y + headerHeight);
            }

            for (int i = _firstVisible; i < lastVisible; i++)
            {
                var item = _menu[i];
                if (i == _cursorPosition)
                    item.DrawSelectionRectangle(this, rg, pos);
                item.DrawMe(this, rg, pos, i == _cursorPosition);

                PointPx itemSize;
                item.Measure(out itemSize);
                // Each row is placed below the previous one by that item's own measured height.
                pos = new PointPx(pos.X, pos.Y + itemSize.Y);
            }
        }
    }
}
