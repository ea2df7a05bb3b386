namespace TelraNix.Bastille
{
	/// <summary>
	/// The black bars across the top and bottom of the screen in cut scenes.
	/// </summary>
	static class Letterboxing
	{
		/// <summary>
		/// Height of each bar in pixels: one room cell.
		/// </summary>
		public static int Height
		{
			get { return 64; }
		}
	}
}
