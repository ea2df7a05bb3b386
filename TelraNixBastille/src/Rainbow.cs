using Microsoft.Xna.Framework;

namespace TelraNix.Bastille
{
	/// <summary>
	/// The colours of the rainbow, handed out at random.
	/// </summary>
	class Rainbow
	{
		private static readonly Color[] Colors = new[]
		{
			Color.Red,
			Color.Orange,
			Color.Yellow,
			Color.Green,
			Color.Blue,
			Color.Indigo,
			Color.Violet,
		};

		public Color GetRandomColor()
		{
			return Colors[RNG.RandomMax(Colors.Length - 1)];
		}
	}
}
