using TelraNix.Bastille.Audio;

namespace TelraNix.Bastille
{
	static class AudioExtensions
	{
		/// <summary>
		/// Plays the sound effect once; None plays nothing.
		/// </summary>
		public static void Play(this SoundEffects sound)
		{
			Sfx sfx = AudioManager.GetSoundEffect(sound);
			if (sfx != null)
				sfx.Play();
		}

		public static void Play(this Songs song)
		{
			AudioManager.PlaySong(song);
		}
	}
}
