/*
 * A modal editor dialog for picking a world file to open or naming one to save, drawn inside a
 * centred window. The folder navigator supplies the folder and, when a file is hovered, the name
 * in the text box. The text box can only be typed into in save mode. CurrentFullFilename joins the
 * navigator's folder, the box's text and the world suffix, and a label shows it on every update.
 * Back or OK closes the window, that close closes the dialog, and DialogResultOK tells the caller
 * which key closed it.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using TelraNix.Bastille.UI;
using TelraNix.Bastille.Graphics;

namespace TelraNix.Bastille.Editor
{
    class FileNavigatorDialog : Control
    {
        Window _window;
        TextSprite _txtCurrentPath;

        FolderNavigatorControl _folderNav;
        TextBox _textBox;

        public readonly bool FileOpenMode;
        public bool DialogResultOK { get; private set; }
        public string CurrentFullFilename
        {
            get
            {
                // The suffix is always appended, so the text box holds only the bare name, for
                // example "castle" becomes "castle" plus the suffix inside the current folder.
                string filename = _textBox.Text + Constants.WorldFilenameSuffix;
                return _folderNav.CurrentPath + Path.DirectorySeparatorChar + filename;
            }
        }

        public FileNavigatorDialog(bool fileOpenMode)
        {
            FileOpenMode = fileOpenMode;
            _textBox = new TextBox();
            _textBox.SetLength(25);
            AddChildControl(_textBox);
            _folderNav = new FolderNavigatorControl();
            _folderNav.FilenameHovered +=
                new EventHandler(_folderNav_FilenameHovered);
            AddChildControl(_folderNav);

            _txtCurrentPath = Scribe.CreateTextSprite(Fonts.TinyFont);

            _window = new Window();
            _window.SetSizeCentered(1152, 896);
            _window.Closed += new EventHandler(_window_Closed);
            AddChildControl(_window);

            this.Focused += new EventHandler(FileNavigatorDialog_Focused);

            // Child placement follows the window: the navigator is inset 64 px across and 128 px
            // down, and the text box sits just below it.
            TopLeftPosition = _window.TopLeftPosition;
            _folderNav.TopLeftPosition = new PointPx(TopLeftPosition.X + 64, TopLeftPosition.Y + 128);
            _folderNav.SetSize(_window.Width - 128, _window.Height - 256);
            _textBox.TopLeftPosition = new PointPx(_folderNav.TopLeftPosition.X,
                _folderNav.TopLeftPosition.Y + _folderNav.Height);
        }

        public void SetFileAndFolder(string filename, string path)
        {
            // With no name, the suffix alone is used so the extension filter below can still be
            // derived from it.
            if (filename == null)
                filename = Constants.WorldFilenameSuffix;
            _textBox.Text = Path.GetFileNameWithoutExtension(filename);
            _folderNav.ExtensionFilter = (new FileInfo(filename)).Extension;
            // The navigator has to be in the folder before the hover handler reads its selection.
            _folderNav.GoToFolder(path);
            // Opening takes the file the cursor starts on; a save keeps the name set above.
            if (FileOpenMode)
                _folderNav_FilenameHovered(this, EventArgs.Empty);
        }

        void _folderNav_FilenameHovered(object sender, EventArgs e)
        {
            // An empty selection leaves the name in the box unchanged.
            if (!string.IsNullOrEmpty(_folderNav.SelectedFilename))
            {
                _textBox.Text = Path.GetFileNameWithoutExtension((new FileInfo(_folderNav.SelectedFilename)).Name);
            }
        }

        /// <summary>
        /// Focusing the dialog shows and enables its window again, so one dialog can be reopened.
        /// </summary>
        void FileNavigatorDialog_Focused(object sender, EventArgs e)
        {
            _window.Visible = true;
            _window.Enabled = true;
        }

        public override void HandleInput()
        {
            if (MyController.IsActionNew(PlayerActions.Back))
            {
                DialogResultOK = false;
                _window.Close();
            }
            else if (MyController.IsActionNew(PlayerActions.OK) &&
                _textBox.Text.Length > 0)
            {
                DialogResultOK = true;
                _window.Close();
            }

            _folderNav.HandleInput();
            // In open mode the name can only come from hovering a file.
            if (!FileOpenMode)
            {
                _textBox.HandleInput();
            }
            base.HandleInput();
        }
        public override void Update(GameTime gameTime)
        {
            _txtCurrentPath.Text = CurrentFullFilename;
            _txtCurrentPath.DrawPosition = new PointPx(TopLeftPosition.X + 64,
                TopLeftPosition.Y + 64);
            base.Update(gameTime);
        }
        protected override void DrawMe(RenderGroup rg)
        {
            _txtCurrentPath.Draw(rg);
            base.DrawMe(rg);
        }
        /// <summary>
        /// Whatever closes the window also closes the dialog; DialogResultOK keeps the last value
        /// set, false unless OK was accepted.
        /// </summary>
        void _window_Closed(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
