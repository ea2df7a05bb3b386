/*
 * Loads each sound named by its enum value once into one of two dictionaries, keeps at most one
 * song instance playing, and holds the two volume gains. Until Load runs, both dictionaries are
 * empty, so effect lookups give null and songs find no clip. Volumes arrive as steps from 0 to 10
 * and ToScale turns them into gains. The music gain goes to the song instance, while the effect
 * gain is read by each Sfx and pushed to SoundPlayer for its loops.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace TelraNix.Bastille.Audio
{
    /// <summary>
    /// Loads every sound effect (Content/Sounds/NAME.wav) and song (Content/Music/NAME.wav) once,
    /// plays songs as looping sounds, and holds the music and sound-effect volumes (0 to 10).
    /// </summary>
    public static class AudioManager
    {
        /// <summary>
        /// ToScale divides by this, so step 5 becomes a gain of 0.5.
        /// </summary>
        private const int MaxVolume = 10;

        /// <summary>
        /// Load adds one entry per SoundEffects value except None, so a lookup of None finds
        /// nothing.
        /// </summary>
        private static readonly Dictionary<SoundEffects, Sfx> _soundEffects = new Dictionary<SoundEffects, Sfx>();
        private static readonly Dictionary<Songs, SoundEffect> _songs = new Dictionary<Songs, SoundEffect>();
        private static SoundEffectInstance _songInstance;
        /// <summary>
        /// Starts as NONE so the first real song never matches the current one and is always
        /// started.
        /// </summary>
        private static Songs _currentSong = Songs.NONE;
        /// <summary>
        /// Kept apart from the instance so a volume set while no song plays still reaches the next
        /// song.
        /// </summary>
        private static float _musicVolumeScale = 1f;

        /// <summary>
        /// Runs before the class is first used, so Sfx and the loops can read a gain before the
        /// settings are applied.
        /// </summary>
        static AudioManager()
        {
            SfxVolumeScale = 1f;
            SoundPlayer = new SoundPlayer();
        }

        public static SoundPlayer SoundPlayer { get; private set; }

        /// <summary>
        /// The sound-effect volume as a gain from 0 to 1.
        /// </summary>
        internal static float SfxVolumeScale { get; private set; }

        public static void Load(ContentManager content)
        {
            // The enum name is the file name: a value Foo loads RootDirectory/Sounds/Foo.wav.
            foreach (SoundEffects id in Enum.GetValues(typeof(SoundEffects)))
            {
                if (id != SoundEffects.None)
                    _soundEffects[id] = new Sfx(LoadWav(content, "Sounds", id.ToString()));
            }

            foreach (Songs song in Enum.GetValues(typeof(Songs)))
            {
                // Silence has no file, so PlaySong(Silence) stops the old instance and then finds
                // nothing to start.
                if (song != Songs.NONE && song != Songs.Silence)
                    _songs[song] = LoadWav(content, "Music", song.ToString());
            }
        }

        /// <summary>
        /// Null for SoundEffects.None.
        /// </summary>
        public static Sfx GetSoundEffect(SoundEffects id)
        {
            Sfx sfx;
            _soundEffects.TryGetValue(id, out sfx);
            return sfx;
        }

        /// <summary>
        /// Loops the song; the song already playing goes on. Silence stops the music, and NONE
        /// leaves it as it is.
        /// </summary>
        public static void PlaySong(Songs song)
        {
            // A repeated request returns here before the running instance is touched, so the song
            // goes on without restarting.
            if (song == Songs.NONE || song == _currentSong)
                return;

            if (_songInstance != null)
            {
                // The old instance is stopped and disposed before a new one is made, so two songs
                // never sound together.
                _songInstance.Stop();
                _songInstance.Dispose();
                _songInstance = null;
            }

            // This is set even when no clip exists, so a second Silence request also returns
            // early.
            _currentSong = song;
            SoundEffect effect;
            if (_songs.TryGetValue(song, out effect))
            {
                _songInstance = effect.CreateInstance();
                _songInstance.IsLooped = true;
                _songInstance.Volume = _musicVolumeScale;
                _songInstance.Play();
            }
        }

        public static void SetMusicVolume(int volume)
        {
            // For example, 7 becomes 0.7, which also goes at once to a song already playing.
            _musicVolumeScale = ToScale(volume);
            if (_songInstance != null)
                _songInstance.Volume = _musicVolumeScale;
        }

        public static void SetSfxVolume(int volume)
        {
            SfxVolumeScale = ToScale(volume);
            // Loops already playing take the new gain here, while each one-shot Sfx.Play reads
            // SfxVolumeScale when it is called.
            SoundPlayer.SetVolume(SfxVolumeScale);
        }

        private static SoundEffect LoadWav(ContentManager content, string folder, string name)
        {
            // Reads the wav file directly rather than through the content pipeline; the stream is
            // closed once the effect has been decoded.
            using (Stream stream = TitleContainer.OpenStream(Path.Combine(content.RootDirectory, folder, name + ".wav")))
            {
                return SoundEffect.FromStream(stream);
            }
        }

        private static float ToScale(int volume)
        {
            // The float division keeps fractions: 3 gives 0.3 where integer division would give 0.
            return volume / (float)MaxVolume;
        }
    }
}
