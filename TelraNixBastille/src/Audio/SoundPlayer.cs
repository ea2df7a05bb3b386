using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

namespace TelraNix.Bastille.Audio
{
    /// <summary>
    /// Plays the sounds of looping sound emitters: while an emitter IsMakingSound its
    /// EmitterSound loops, and it stops when the emitter stops making sound.
    /// </summary>
    public class SoundPlayer
    {
        private readonly List<ILoopingSoundEmitter> _emitters = new List<ILoopingSoundEmitter>();
        private readonly Dictionary<ILoopingSoundEmitter, SoundEffectInstance> _playing = new Dictionary<ILoopingSoundEmitter, SoundEffectInstance>();
        private readonly Dictionary<ILoopingSoundEmitter, Sfx> _playingSound = new Dictionary<ILoopingSoundEmitter, Sfx>();

        /// <summary>
        /// Registering an emitter twice has no further effect.
        /// </summary>
        public void RegisterLoopingSoundEmitter(ILoopingSoundEmitter emitter)
        {
            if (!_emitters.Contains(emitter))
                _emitters.Add(emitter);
        }

        /// <summary>
        /// Called once a frame: starts, changes and stops the loops to match the emitters.
        /// </summary>
        public void Update()
        {
            foreach (ILoopingSoundEmitter emitter in _emitters)
            {
                Sfx wanted = emitter.IsMakingSound ? emitter.EmitterSound : null;
                Sfx current;
                _playingSound.TryGetValue(emitter, out current);
                if (wanted == current)
                    continue;

                Stop(emitter);
                if (wanted != null)
                {
                    SoundEffectInstance instance = wanted.Effect.CreateInstance();
                    instance.IsLooped = true;
                    instance.Volume = AudioManager.SfxVolumeScale;
                    instance.Play();
                    _playing[emitter] = instance;
                    _playingSound[emitter] = wanted;
                }
            }
        }

        /// <summary>
        /// Applies a changed sound-effect volume to the loops playing now.
        /// </summary>
        internal void SetVolume(float volume)
        {
            foreach (SoundEffectInstance instance in _playing.Values)
                instance.Volume = volume;
        }

        private void Stop(ILoopingSoundEmitter emitter)
        {
            SoundEffectInstance instance;
            if (_playing.TryGetValue(emitter, out instance))
            {
                instance.Stop();
                instance.Dispose();
                _playing.Remove(emitter);
                _playingSound.Remove(emitter);
            }
        }
    }
}
