using Microsoft.Xna.Framework;
using TelraNix.Bastille.Graphics;

namespace TelraNix.Bastille.UI
{
    /// <summary>
    /// A framed backdrop for a dialog.
    /// </summary>
    class Window : Control
    {
        /// <summary>
        /// Sizes the window and centres it on the screen.
        /// </summary>
        public void SetSizeCentered(int width, int height)
        {
            SetSize(width, height);
            TopLeftPosition = new PointPx((Screen.Width - width) / 2, (Screen.Height - height) / 2);
        }

        protected override void DrawMe(RenderGroup rg)
        {
            var area = new Rectangle(TopLeftPosition.X, TopLeftPosition.Y, Width, Height);
            rg.DrawSolidRectangle(area, new Color(16, 16, 24, 230), SpriteLayers.UIBackdrop);
            area.Inflate(4, 4);
            rg.DrawSolidRectangle(area, Color.DarkGoldenrod, SpriteLayers.UIBehindBackdrop);
        }
    }
}
