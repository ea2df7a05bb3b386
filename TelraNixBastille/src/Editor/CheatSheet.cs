/*
 * Data holder for the editor cheat sheet. It holds a title, a subtitle and an ordered list of
 * elements that CheatSheetViewer reads when it refreshes.
 */
using System.Collections.Generic;

namespace TelraNix.Bastille.Editor
{
    /// <summary>
    /// Data class containing the stuff used by the editor CheatSheet viewer.
    /// </summary>
    internal class CheatSheet
    {
        public string TitleText { get; set; }
        public string SubtitleText { get; set; }

        /// <summary>
        /// The list is public, so callers can change it directly as well as through AddElement. Its
        /// order is the order in which rows are shown.
        /// </summary>
        public List<CheatSheetElement> ElementTable = new List<CheatSheetElement>();

        public CheatSheet()
        {
            TitleText = string.Empty;
            SubtitleText = string.Empty;
        }

        public void Clear()
        {
            ElementTable.Clear();
        }

        public void AddElement(CheatSheetElement element)
        {
            ElementTable.Add(element);
        }

        /// <summary>
        /// The title doubles as the display name.
        /// </summary>
        public override string ToString()
        {
            return TitleText;
        }
    }
}
