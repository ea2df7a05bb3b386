using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TelraNix.Bastille.Graphics;
using TelraNix.Bastille.UI;

namespace TelraNix.Bastille.Editor
{
    /// <summary>
    /// One row of a CheatSheetViewer: an element's key (or gamepad button) beside its upper line,
    /// with its lower line underneath. Refresh reads the element again.
    /// </summary>
    internal class CheatSheetElementViewer : Control
    {
        const int HotkeyColumnWidthPx = 96;

        /// <summary>
        /// Keeps the first row clear of the sheet's subtitle, which sits 6px above it.
        /// </summary>
        const int TopMarginPx = 12;

        readonly TextSprite _hotkeySprite;
        readonly TextSprite _upperLineSprite;
        readonly TextSprite _lowerLineSprite;

        public CheatSheetElementViewer()
        {
            _hotkeySprite = Scribe.CreateTextSprite(Fonts.TinyFont);
            _hotkeySprite.DrawColor = Color.Gold;
            _upperLineSprite = Scribe.CreateTextSprite(Fonts.TinyFont);
            _upperLineSprite.DrawColor = Color.White;
            _lowerLineSprite = Scribe.CreateTextSprite(Fonts.TinyFont);
            _lowerLineSprite.DrawColor = Color.LightGray;

            SetSize(320, CheatSheetViewer.LineSpacing * 2);
        }

        public CheatSheetElement MyElement { get; set; }

        public bool ShowGamepadButton { get; set; }

        /// <summary>
        /// An element mapped to an action takes that action's current key, so a remapped key
        /// shows. An empty slot shows nothing.
        /// </summary>
        public void Refresh()
        {
            if (MyElement == null || MyElement.Hidden)
            {
                _hotkeySprite.Text = _upperLineSprite.Text = _lowerLineSprite.Text = string.Empty;
                return;
            }

            if (MyElement.MappedAction != PlayerActions.Nothing)
                MyElement.SetMappedAction(MyElement.MappedAction);

            string hotkey = MyElement.Hotkey;
            if (ShowGamepadButton && MyElement.MappedAction != PlayerActions.Nothing)
            {
                Buttons button;
                User.PlayerOneController.GetButtonMappedToAction(MyElement.MappedAction, out button);
                hotkey = button.ToString();
            }

            _hotkeySprite.Text = string.IsNullOrEmpty(hotkey) ? string.Empty : "[" + hotkey + "]";
            _upperLineSprite.Text = MyElement.UpperLine;
            _lowerLineSprite.Text = MyElement.LowerLine;
        }

        protected override void OnPositionChanged()
        {
            int y = TopLeftPosition.Y + TopMarginPx;
            _hotkeySprite.DrawPosition = new PointPx(TopLeftPosition.X, y);
            _upperLineSprite.DrawPosition = new PointPx(TopLeftPosition.X + HotkeyColumnWidthPx, y);
            _lowerLineSprite.DrawPosition = new PointPx(TopLeftPosition.X + HotkeyColumnWidthPx, y + CheatSheetViewer.LineSpacing);
        }

        protected override void DrawMe(RenderGroup rg)
        {
            _hotkeySprite.Draw(rg);
            _upperLineSprite.Draw(rg);
            _lowerLineSprite.Draw(rg);
        }
    }
}
