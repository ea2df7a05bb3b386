/*
 * Small contracts for reading a rectangle's edges and size, playing a sound effect with a pan, and
 * fetching story text by instance ID.
 */
using Microsoft.Xna.Framework;
using Squared.Illuminant;

namespace TelraNix.Bastille
{
	public interface IRectangleProvider
	{
		float Left { get; }
		float Top { get; }
		float Right { get; }
		float Bottom { get; }

		float Width { get; }
		float Height { get; }
	}

	public interface ISoundEffectsService
	{
		void PlaySoundEffect(Audio.Sfx sound, float pan);
	}

	public interface IStoryTextRepository
	{
		string GetStoryText(int instanceID);
	}

}
