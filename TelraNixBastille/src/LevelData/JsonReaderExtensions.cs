using System.IO;
using Newtonsoft.Json;

namespace TelraNix.Bastille.LevelData
{
    /// <summary>
    /// Checks used by hand-written JSON readers; a mismatch throws InvalidDataException.
    /// </summary>
    public static class JsonReaderExtensions
    {
        public static void CheckToken(this JsonReader reader, JsonToken expected)
        {
            if (reader.TokenType != expected)
                throw new InvalidDataException(string.Format("Expected {0} but found {1}", expected, reader.TokenType));
        }

        public static void CheckTokenAndAdvance(this JsonReader reader, JsonToken expected)
        {
            reader.CheckToken(expected);
            reader.Read();
        }

        /// <summary>
        /// Expects the property called name and moves onto its value.
        /// </summary>
        public static void ReadNamedPropertyAndAdvance(this JsonReader reader, string name)
        {
            reader.CheckToken(JsonToken.PropertyName);
            if ((string)reader.Value != name)
                throw new InvalidDataException(string.Format("Expected property {0} but found {1}", name, reader.Value));
            reader.Read();
        }
    }
}
