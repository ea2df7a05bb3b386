using System;
using System.Collections.Generic;
using System.IO;

namespace TelraNix.Bastille.Actors.Kinematics
{
    /// <summary>
    /// The story texts shipped with the game in Data/StoryText.txt, one a line as
    /// "Type&lt;tab&gt;InstanceID&lt;tab&gt;Text". Lines starting with # are comments.
    /// </summary>
    internal static class StoryTextCollection
    {
        private static readonly string MissingText = "NO TEXT SET";
        private static readonly string DataFile = Path.Combine(AppContext.BaseDirectory, "Data", "StoryText.txt");
        private static Dictionary<string, string> _texts;

        /// <summary>
        /// The text for a tablet; "NO TEXT SET" when the file holds none for it.
        /// </summary>
        public static string GetText(StoryTextTypes type, int instanceID)
        {
            if (_texts == null)
                _texts = Load(DataFile);
            string text;
            return _texts.TryGetValue(type + "/" + instanceID, out text) ? text : MissingText;
        }

        private static Dictionary<string, string> Load(string filename)
        {
            var texts = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(filename))
            {
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] parts = line.Split('\t');
                texts[parts[0] + "/" + parts[1]] = parts[2].Replace("\\n", "\n");
            }
            return texts;
        }
    }
}
