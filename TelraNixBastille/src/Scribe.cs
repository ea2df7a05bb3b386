using System;
using TelraNix.Bastille.Graphics;

namespace TelraNix.Bastille
{
	/// <summary>
	/// Makes text sprites and measures text.
	/// </summary>
	static class Scribe
	{
		public static TextSprite CreateTextSprite(Font font)
		{
			return new TextSprite(font);
		}

		/// <summary>
		/// The width of the widest line of text, rounded up to whole pixels.
		/// </summary>
		public static int GetStringWidthInPixels(string text, Font font)
		{
			return (int)Math.Ceiling(font.SpriteFont.MeasureString(text).X);
		}
	}
}
