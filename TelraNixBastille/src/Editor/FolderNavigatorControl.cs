using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using TelraNix.Bastille.Graphics;
using TelraNix.Bastille.UI;

namespace TelraNix.Bastille.Editor
{
    /// <summary>
    /// Lists a folder's subfolders and the files with ExtensionFilter's extension. The cursor keys
    /// move up and down the list, right enters the folder under the cursor and left goes up to
    /// the parent folder. Moving onto a file makes it SelectedFilename and raises
    /// FilenameHovered.
    /// </summary>
    class FolderNavigatorControl : Control
    {
        const int RowHeightPx = 24;

        readonly List<string> _entries = new List<string>();
        int _cursor;
        int _firstVisible;

        public event EventHandler FilenameHovered;

        public string CurrentPath { get; private set; }

        /// <summary>
        /// Including the dot, e.g. ".maaap2"; empty or null lists every file.
        /// </summary>
        public string ExtensionFilter { get; set; }

        /// <summary>
        /// The full name of the file under the cursor, or null when the cursor is on a folder.
        /// </summary>
        public string SelectedFilename { get; private set; }

        public void GoToFolder(string path)
        {
            CurrentPath = Path.GetFullPath(path);
            _entries.Clear();
            if (Directory.Exists(CurrentPath))
            {
                _entries.AddRange(Directory.GetDirectories(CurrentPath).OrderBy(d => d, StringComparer.OrdinalIgnoreCase));
                _entries.AddRange(Directory.GetFiles(CurrentPath)
                    .Where(f => string.IsNullOrEmpty(ExtensionFilter) || string.Equals(Path.GetExtension(f), ExtensionFilter, StringComparison.OrdinalIgnoreCase))
                    .OrderBy(f => f, StringComparer.OrdinalIgnoreCase));
            }
            _firstVisible = 0;
            MoveCursorTo(0, false);
        }

        void MoveCursorTo(int index, bool hovered = true)
        {
            _cursor = index;
            SelectedFilename = null;
            if (_cursor >= 0 && _cursor < _entries.Count && File.Exists(_entries[_cursor]))
            {
                SelectedFilename = _entries[_cursor];
                if (hovered && FilenameHovered != null)
                    FilenameHovered(this, EventArgs.Empty);
            }
        }

        public override void HandleInput()
        {
            Directions dir = MyController.Cursor.GetSmartDirection();
            if (dir == Directions.Up && _cursor > 0)
                MoveCursorTo(_cursor - 1);
            else if (dir == Directions.Down && _cursor < _entries.Count - 1)
                MoveCursorTo(_cursor + 1);
            else if (dir == Directions.Right && _cursor < _entries.Count && Directory.Exists(_entries[_cursor]))
                GoToFolder(_entries[_cursor]);
            else if (dir == Directions.Left && Directory.GetParent(CurrentPath) != null)
                GoToFolder(Directory.GetParent(CurrentPath).FullName);

            base.HandleInput();
        }

        protected override void DrawMe(RenderGroup rg)
        {
            int rows = Math.Max(1, Height / RowHeightPx);
            if (_cursor < _firstVisible)
                _firstVisible = _cursor;
            else if (_cursor >= _firstVisible + rows)
                _firstVisible = _cursor - rows + 1;

            rg.DrawSolidRectangle(new Rectangle(TopLeftPosition.X, TopLeftPosition.Y, Width, Height), new Color(0, 0, 0, 160), SpriteLayers.UIGraphics);
            for (int i = _firstVisible; i < _entries.Count && i < _firstVisible + rows; i++)
            {
                var pos = new PointPx(TopLeftPosition.X + 8, TopLeftPosition.Y + (i - _firstVisible) * RowHeightPx);
                bool isFolder = Directory.Exists(_entries[i]);
                string text = Path.GetFileName(_entries[i]) + (isFolder ? Path.DirectorySeparatorChar.ToString() : string.Empty);
                if (i == _cursor)
                    rg.DrawSolidRectangle(new Rectangle(TopLeftPosition.X, pos.Y, Width, RowHeightPx), MenuControl.CursorColor, SpriteLayers.UICursorBox);
                rg.DrawString(text, pos, isFolder ? Color.LightBlue : Color.White, Fonts.TinyFont, 1, TextLayouts.LeftJustified, SpriteLayers.UIText);
            }
        }
    }
}
