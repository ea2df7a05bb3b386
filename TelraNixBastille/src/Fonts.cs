/*
 * Wraps three sprite fonts from the content pipeline in Font objects kept in static fields. The
 * fields stay null until Load runs, so any code reading them has to run after it.
 */
using Microsoft.Xna.Framework.Content;
using TelraNix.Bastille.Graphics;

namespace TelraNix.Bastille
{
	/// <summary>
	/// The game's fonts, loaded once by Load.
	/// </summary>
	static class Fonts
	{
		public static Font TinyFont;
		public static Font Vinque;
		public static Font VinqueUltra;

		public static void Load(ContentManager content)
		{
			TinyFont = new Font(content.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("Fonts/TinyFont"));
			Vinque = new Font(content.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("Fonts/Vinque"));
			VinqueUltra = new Font(content.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("Fonts/VinqueUltra"));
		}
	}
}
