using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using TelraNix.Bastille.Audio;
using TelraNix.Bastille.Input;

namespace TelraNix.Bastille
{
    /// <summary>
    /// The player's settings, kept as a JSON file in DataDirectory. Setting a volume applies it
    /// at once; Save writes the file.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Settings
    {
        public const string Filename = "Settings.json";
        const int DefaultMusicVolume = 7;
        const int DefaultSfxVolume = 10;
        const string DefaultLanguage = "en";

        static readonly JsonSerializerSettings SerializerSettings = new JsonSerializerSettings()
        {
            Converters = { new StringEnumConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Formatting = Formatting.Indented,
        };

        /// <summary>
        /// The game's folder under the user's application data; tests point it elsewhere.
        /// </summary>
        public static string DataDirectory { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "TelraNixBastille");

        [JsonProperty("MusicVolume")]
        int _musicVolume = DefaultMusicVolume;
        [JsonProperty("SfxVolume")]
        int _sfxVolume = DefaultSfxVolume;

        [JsonProperty]
        public string Language { get; set; } = DefaultLanguage;

        [JsonProperty]
        public GraphicsSettings GraphicsSettings { get; set; } = new GraphicsSettings();

        [JsonProperty]
        public Dictionary<PlayerActions, Keys> KeyMap { get; private set; } = new Dictionary<PlayerActions, Keys>(EntityController.DefaultKeyMap);

        [JsonProperty]
        public Dictionary<PlayerActions, MouseButtons> MouseMap { get; private set; } = new Dictionary<PlayerActions, MouseButtons>(EntityController.DefaultMouseMap);

        /// <summary>
        /// 0 to 10; setting it also sets the music volume.
        /// </summary>
        public int MusicVolume
        {
            get { return _musicVolume; }
            set
            {
                _musicVolume = value;
                AudioManager.SetMusicVolume(value);
            }
        }

        /// <summary>
        /// 0 to 10; setting it also sets the sound effects volume.
        /// </summary>
        public int SfxVolume
        {
            get { return _sfxVolume; }
            set
            {
                _sfxVolume = value;
                AudioManager.SetSfxVolume(value);
            }
        }

        static string FullFilename
        {
            get { return Path.Combine(DataDirectory, Filename); }
        }

        /// <summary>
        /// Reads the settings file, or gives the defaults when there is none yet.
        /// </summary>
        public static Settings Load()
        {
            if (!File.Exists(FullFilename))
                return new Settings();

            return JsonConvert.DeserializeObject<Settings>(File.ReadAllText(FullFilename), SerializerSettings);
        }

        public void Save()
        {
            Directory.CreateDirectory(DataDirectory);
            File.WriteAllText(FullFilename, JsonConvert.SerializeObject(this, SerializerSettings));
        }

        /// <summary>
        /// Puts every setting back to its default. The key maps are refilled in place, so a
        /// controller sharing them follows at once.
        /// </summary>
        public void RestoreToDefault()
        {
            MusicVolume = DefaultMusicVolume;
            SfxVolume = DefaultSfxVolume;
            Language = DefaultLanguage;
            GraphicsSettings = new GraphicsSettings();

            KeyMap.Clear();
            foreach (var pair in EntityController.DefaultKeyMap)
                KeyMap.Add(pair.Key, pair.Value);

            MouseMap.Clear();
            foreach (var pair in EntityController.DefaultMouseMap)
                MouseMap.Add(pair.Key, pair.Value);
        }
    }
}
