using Microsoft.Xna.Framework.Audio;

namespace TelraNix.Bastille.Audio
{
    /// <summary>
    /// A loaded sound effect, played at the sound-effect volume.
    /// </summary>
    public class Sfx
    {
        public Sfx(SoundEffects id, SoundEffect effect)
        {
            Id = id;
            Effect = effect;
        }

        public SoundEffects Id { get; private set; }
        public SoundEffect Effect { get; private set; }

        /// <summary>
        /// Plays the sound once; pan runs from -1 (left) to 1 (right).
        /// </summary>
        public void Play(float pan = 0f)
        {
            Effect.Play(AudioManager.SfxVolumeScale, 0f, pan);
        }
    }
}
