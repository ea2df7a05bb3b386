using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace TelraNix.Bastille.LevelData
{
    /// <summary>
    /// JSON reading and writing of level data. The default serializer writes room layers
    /// (ThingDef[,] and MechanismDef[,]) through RoomDef.RoomLayerSerializer.
    /// </summary>
    public static class Serialization
    {
        public static JsonSerializer MakeDefaultSerializer(bool indented)
        {
            var serializer = new JsonSerializer();
            serializer.Formatting = indented ? Formatting.Indented : Formatting.None;
            serializer.Converters.Add(new RoomDef.RoomLayerSerializer());
            return serializer;
        }

        /// <summary>
        /// Reads one T from the stream, which is left open.
        /// </summary>
        public static T LoadJSON<T>(Stream stream)
        {
            using (var textReader = new StreamReader(stream, Encoding.UTF8, true, 1024, leaveOpen: true))
            using (var jsonReader = new JsonTextReader(textReader))
                return MakeDefaultSerializer(false).Deserialize<T>(jsonReader);
        }

        /// <summary>
        /// Writes value as UTF-8 without a byte order mark; the stream is left open.
        /// </summary>
        public static void SaveJSON<T>(Stream stream, T value, JsonSerializer serializer)
        {
            using (var textWriter = new StreamWriter(stream, new UTF8Encoding(false), 1024, leaveOpen: true))
                serializer.Serialize(textWriter, value);
        }
    }
}
