/*
 * Top-level editor control for one WorldDef. It owns the room editor and two file dialogs as
 * hidden, disabled children and brings one forward with Focus. Commands are static cheat-sheet
 * elements whose mapped actions HandleInput checks each frame; RoomEditor checks CsPlayLevel and
 * CsMainMenu as well, so both act on the same keys. Save writes the world together with a JPEG of
 * its first room, and Open loads a world file. Both then pass through SetWorld, which resets the
 * labels and the room editor. Only Rooms[0] is edited, drawn and pictured.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TelraNix.Bastille.Actors;
using TelraNix.Bastille.Graphics;
using TelraNix.Bastille.LevelData;
using TelraNix.Bastille.Scenes;
using TelraNix.Bastille.UI;

namespace TelraNix.Bastille.Editor
{
    /// <summary>
    /// The editor's top level: the world's title, its file and its one room, with commands to
    /// edit the room, play it, save or open a world, and go back to the main menu.
    /// </summary>
    class WorldEditorBase : Control
    {
        /// <summary>
        /// Public so RoomEditor can check the same actions while it has focus.
        /// </summary>
        public static readonly CheatSheetElement CsPlayLevel = CreateElement("Play Level", PlayerActions.EditToggleEditorMode);
        public static readonly CheatSheetElement CsMainMenu = CreateElement("Main Menu", PlayerActions.Pause);
        /// <summary>
        /// These three are private because only the top level acts on them.
        /// </summary>
        private static readonly CheatSheetElement CsEditRoom = CreateElement("Edit Room", PlayerActions.OK);
        private static readonly CheatSheetElement CsSave = CreateElement("Save World", PlayerActions.EditCommandY);
        private static readonly CheatSheetElement CsOpen = CreateElement("Open World", PlayerActions.EditCommandB);

        private readonly RoomEditor _roomEditor;
        private readonly FileNavigatorDialog _saveDialog;
        private readonly FileNavigatorDialog _openDialog;
        private readonly CheatSheetViewer _cheatSheetViewer;
        private readonly TextSprite _titleText;
        private readonly TextSprite _fileText;
        private WorldDef _world;

        public WorldEditorBase()
        {
            var cheatSheet = new CheatSheet() { TitleText = "World Editor" };
            cheatSheet.AddElement(CsEditRoom);
            cheatSheet.AddElement(CsPlayLevel);
            cheatSheet.AddElement(CsSave);
            cheatSheet.AddElement(CsOpen);
            cheatSheet.AddElement(CsMainMenu);
            _cheatSheetViewer = new CheatSheetViewer();
            _cheatSheetViewer.CheatSheet = cheatSheet;
            _cheatSheetViewer.TopLeftPosition = new PointPx(Screen.Width - _cheatSheetViewer.Width - 16, 16);
            AddChildControl(_cheatSheetViewer);

            _titleText = Scribe.CreateTextSprite(Fonts.Vinque);
            _titleText.DrawColor = Color.Gold;
            _titleText.DrawPosition = new PointPx(32, 16);
            _fileText = Scribe.CreateTextSprite(Fonts.TinyFont);
            _fileText.DrawColor = Color.LightGray;
            _fileText.DrawPosition = new PointPx(32, 72);

            _roomEditor = new RoomEditor(this);
            _roomEditor.Visible = false;
            _roomEditor.Enabled = false;
            AddChildControl(_roomEditor);

            _saveDialog = new FileNavigatorDialog(false);
            _saveDialog.Visible = false;
            _saveDialog.Enabled = false;
            // The handler checks DialogResultOK, so cancelling a dialog leaves the world as it
            // was.
            _saveDialog.Closed += new EventHandler(SaveDialog_Closed);
            AddChildControl(_saveDialog);

            _openDialog = new FileNavigatorDialog(true);
            _openDialog.Visible = false;
            _openDialog.Enabled = false;
            _openDialog.Closed += new EventHandler(OpenDialog_Closed);
            AddChildControl(_openDialog);
        }

        /// <summary>
        /// The element keeps the action, and CheatSheetElementViewer maps it again when it
        /// refreshes, so a remapped key shows.
        /// </summary>
        internal static CheatSheetElement CreateElement(string upperLine, PlayerActions action)
        {
            var element = new CheatSheetElement(upperLine);
            element.SetMappedAction(action);
            return element;
        }

        public void SetWorld(WorldDef world)
        {
            _world = world;
            _titleText.Text = world.Title;
            // A world with no file name shows "(not saved)".
            _fileText.Text = world.Filename ?? "(not saved)";
            // A world handed in anew starts at the top level, not in a room editor left open.
            _roomEditor.Close();
            // Rooms must hold at least one room; an empty list fails here.
            _roomEditor.SetRoom(world.Rooms[0]);
        }

        public void PlayLevel()
        {
            // The world is handed over with a null second argument, in the single-room editor
            // mode.
            SceneManager.ActionSceneInstance.StartGame(_world, null, ActionSceneModes.SingleRoomFromEditor);
        }

        public void GoToMainMenu()
        {
            // hardSwap is passed as true, leaving the editor for the splash screen.
            SceneManager.EnterScene(GameScenes.SplashScreen, hardSwap: true);
        }

        public override void HandleInput()
        {
            // The else-if order decides which command wins when several actions are new in the
            // same frame.
            if (MyController.IsActionNew(CsEditRoom.MappedAction))
            {
                _roomEditor.Focus();
            }
            else if (MyController.IsActionNew(CsPlayLevel.MappedAction))
            {
                PlayLevel();
            }
            else if (MyController.IsActionNew(CsSave.MappedAction))
            {
                // The save dialog starts on the current file name, which is null for an unsaved
                // world, inside the custom worlds folder; the open dialog starts with no file.
                _saveDialog.SetFileAndFolder(_world.Filename, WorldDef.CustomWorldsDirectory);
                _saveDialog.Focus();
            }
            else if (MyController.IsActionNew(CsOpen.MappedAction))
            {
                _openDialog.SetFileAndFolder(null, WorldDef.CustomWorldsDirectory);
                _openDialog.Focus();
            }
            else if (MyController.IsActionNew(CsMainMenu.MappedAction))
            {
                GoToMainMenu();
            }
            base.HandleInput();
        }

        void SaveDialog_Closed(object sender, EventArgs e)
        {
            if (_saveDialog.DialogResultOK)
            {
                // The thumbnail is rendered before saving. SetWorld then reloads the labels from
                // the same world, and also closes the room editor and resets it to the first room.
                _world.Save(_saveDialog.CurrentFullFilename, RenderThumbnailJpeg());
                SetWorld(_world);
            }
        }

        void OpenDialog_Closed(object sender, EventArgs e)
        {
            if (_openDialog.DialogResultOK)
            {
                // The loaded world replaces the current one completely; nothing of the old world
                // is kept.
                SetWorld(WorldDef.Load(_openDialog.CurrentFullFilename));
            }
        }

        /// <summary>
        /// Draws the room into a render target and encodes it as a JPEG.
        /// </summary>
        private byte[] RenderThumbnailJpeg()
        {
            GraphicsDevice graphicsDevice = BastilleGame.Instance.GraphicsDevice;
            // A separate Room is built with false as its third argument, so the room editor's own
            // Room is left untouched.
            var room = new Room(_world.Rooms[0], _world.Rooms[0].DefaultTileset, false);
            using (var spriteBatch = new SpriteBatch(graphicsDevice))
            using (var target = new RenderTarget2D(graphicsDevice, Screen.Width, Screen.Height))
            {
                // A fresh RenderGroup keeps the game's own group out of the thumbnail.
                var rg = new RenderGroup();
                room.Draw(rg);
                // Point sampling is used here, whereas the game uses linear; the same begin action
                // is given to Temporarily, and the batch is begun first, as in the game's Draw.
                Action<SpriteBatch> begin = batch => batch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp);
                begin(spriteBatch);
                ApplyRenderTarget applied = ApplyRenderTarget.Temporarily(graphicsDevice, spriteBatch, target, begin);
                // The target is cleared so areas the room does not cover come out black.
                graphicsDevice.Clear(Color.Black);
                rg.Execute(spriteBatch);
                applied.Restore();
                spriteBatch.End();
                using (var stream = new MemoryStream())
                {
                    // The JPEG is the full Screen size; ToArray copies the bytes out before the
                    // stream is disposed.
                    target.SaveAsJpeg(stream, target.Width, target.Height);
                    return stream.ToArray();
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Coming back to the editor after playing the room returns to the room editor if it
            // was open.
            if (HasExclusiveFocus && _roomEditor.Visible)
            {
                _roomEditor.Focus();
            }
            // The commands show only while this top level takes them, not under the room editor
            // or a file dialog.
            _cheatSheetViewer.Visible = HasExclusiveFocus;
            // Focus changes made above take effect before the children update.
            base.Update(gameTime);
        }

        protected override void DrawMe(RenderGroup rg)
        {
            // The room editor draws the room itself while it is open; a file dialog covers the
            // title and file name.
            if (!_roomEditor.Visible)
            {
                // This uses the room editor's cached Room, so the top level shows the room exactly
                // as the room editor last rebuilt it.
                _roomEditor.DrawRoom(rg);
            }
            if (HasExclusiveFocus)
            {
                _titleText.Draw(rg);
                _fileText.Draw(rg);
            }
            base.DrawMe(rg);
        }
    }
}
