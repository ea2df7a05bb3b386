using Microsoft.Xna.Framework.Audio;

namespace TelraNix.Bastille.Audio
{
    /// <summary>
    /// A loaded sound effect, played at the sound-effect volume.
    /// </summary>
    public class Sfx
    {
        public Sfx(SoundEffect effect)
        {
            Effect = effect;
        }

        public SoundEffect Effect { get; private set; }

        public void Play()
        {
            Effect.Play(AudioManager.SfxVolumeScale, 0f, 0f);
        }
    }
}
