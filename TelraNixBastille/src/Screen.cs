using Microsoft.Xna.Framework;
using TelraNix.Bastille.Graphics;

namespace TelraNix.Bastille
{
	/// <summary>
	/// The virtual screen the game draws on: one whole room, 1664 x 960 pixels. BastilleGame
	/// scales it into the window's DrawArea.
	/// </summary>
	static class Screen
	{
		public const int Width = 1664;
		public const int Height = 960;

		private static readonly LightingService _lightingService = new LightingService();

		static Screen()
		{
			DrawArea = new Rectangle(0, 0, Width, Height);
		}

		public static PointPx CenterPoint
		{
			get { return new PointPx(Width / 2, Height / 2); }
		}

		/// <summary>
		/// Where in the window the virtual screen is drawn, in window pixels.
		/// </summary>
		public static Rectangle DrawArea { get; set; }

		public static LightingService LightingService
		{
			get { return _lightingService; }
		}

		/// <summary>
		/// Turns a position in the window into a position on the virtual screen.
		/// </summary>
		public static PointPx GameMouseCoordinates(int x, int y)
		{
			Rectangle area = DrawArea;
			return new PointPx((x - area.X) * Width / area.Width, (y - area.Y) * Height / area.Height);
		}
	}
}
