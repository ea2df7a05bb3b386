/*
 * Drives the room editor's decorator tool, the cheat sheet viewer and the file navigator dialog
 * through simulated keyboard frames. The constructor points Settings.DataDirectory at a fresh
 * temporary folder, loads User and runs one frame of a focused control; Dispose puts the saved
 * directory back and deletes the folder. Hold feeds the given keys to the player-one controller as
 * a keyboard state, and each Frame overload then runs one tool's HandleInput or one control's
 * Update. A key held in two frames in a row counts as one press, so tests insert an empty Frame
 * wherever a key must be pressed again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TelraNix.Bastille;
using TelraNix.Bastille.Editor;
using TelraNix.Bastille.Editor.RoomEdit;
using TelraNix.Bastille.LevelData;
using TelraNix.Bastille.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the editor's parts a frame at a time with the keys held in each frame; the settings
    /// and the files live in a temporary folder.
    /// </summary>
    public class EditorTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so each test instance gets its own
        /// folder name.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "tnb-editor-" + Guid.NewGuid().ToString("N"));
        private readonly string _savedDataDirectory = Settings.DataDirectory;

        public EditorTests()
        {
            // The data directory is swapped before User.Load runs, and Dispose restores the value
            // captured in the field initializer.
            Settings.DataDirectory = _folder;
            User.Load();
            // Controls take input once per controller frame; a frame of a control with focus
            // lines the new controller's frames up with that.
            var first = new Control();
            first.Focus();
            Frame(first);
        }

        public void Dispose()
        {
            Settings.DataDirectory = _savedDataDirectory;
            // Directory.Delete throws on a missing folder, and the recursive flag also removes the
            // files and subfolders the dialog tests create.
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        private static void Hold(params Keys[] keys)
        {
            // Every key not listed counts as up, and the default GamePadState gives no pad input.
            User.PlayerOneController.Update(new KeyboardState(keys), default(GamePadState), null);
        }

        private static void Frame(RoomEditToolBase tool, params Keys[] keys)
        {
            Hold(keys);
            tool.HandleInput();
        }

        private static void Frame(Control control, params Keys[] keys)
        {
            Hold(keys);
            control.Update(new GameTime());
        }

        /// <summary>
        /// Returns a decorator tool over the room, with a cursor bound to the same room.
        /// LayerChanged appends each edited location to the caller's list so a test can check what
        /// was reported.
        /// </summary>
        private static RoomDecoratorTool DecoratorOn(RoomDef room, List<RoomLocation> changed)
        {
            // The room editor listens to the room as the tool edits it.
            room.LayerChanged += (r, loc) => changed.Add(loc);
            room.AltTilesetChanged += (sender, e) => { };
            var cursor = new RoomCursor();
            cursor.SetRoom(room);
            var tool = new RoomDecoratorTool(cursor);
            tool.SetRoom(room);
            return tool;
        }

        private static bool Alt(RoomDef room, int x, int y)
        {
            return room.GetAltTileset(new RoomLocation(x, y, RoomLayers.Main));
        }

        [Fact]
        public void DecoratorToolMovesThenPaintsTheCellWithTheAltOrDefaultTileset()
        {
            var room = RoomDef.BuildEnclosedRoom();
            var changed = new List<RoomLocation>();
            var tool = DecoratorOn(room, changed);

            // Right held for two frames moves the cursor only once, so Z paints (1,0). Down with Z
            // then moves first and paints (1,1).
            Frame(tool, Keys.Right);
            Frame(tool, Keys.Right, Keys.Z);
            Frame(tool, Keys.Down, Keys.Z);
            Assert.True(Alt(room, 1, 0));
            Assert.True(Alt(room, 1, 1));

            // Alt wins when both are held; the default alone clears the cell.
            Frame(tool, Keys.Z, Keys.X);
            Assert.True(Alt(room, 1, 1));
            Frame(tool, Keys.X);
            Assert.False(Alt(room, 1, 1));
            // (0,0) was only passed over, never painted.
            Assert.False(Alt(room, 0, 0));
            Assert.Contains(new RoomLocation(1, 1, RoomLayers.Main), changed);

            // The cursor stays inside the room.
            Frame(tool, Keys.Left);
            Frame(tool);
            Frame(tool, Keys.Left);
            Assert.Equal(0, tool.RoomCursor.Location.X);
            Assert.Equal(1, tool.RoomCursor.Location.Y);
        }

        [Fact]
        public void DecoratorToolCyclesTheAltTilesetOncePerPressAndWraps()
        {
            var room = RoomDef.BuildEnclosedRoom();
            var tool = DecoratorOn(room, new List<RoomLocation>());
            // ElementTable[0] is the paint entry whose lower line names the room's current alt
            // tileset; entry 2 carries the cycle keys.
            CheatSheetElement paintAlt = tool.CheatSheet.ElementTable[0];
            Assert.Equal("A/D", tool.CheatSheet.ElementTable[2].Hotkey);

            // A held over two frames steps the tileset once, to Overgrowth.
            Frame(tool, Keys.A);
            Frame(tool, Keys.A);
            Assert.Equal(TileSets.Overgrowth, room.AltTileset);
            Assert.Equal("Overgrowth", paintAlt.LowerLine);

            Frame(tool);
            // The empty frame releases A, so D counts as a new press and steps on to Prison.
            Frame(tool, Keys.D);
            Assert.Equal(TileSets.Prison, room.AltTileset);
            Frame(tool);
            // W is not a cycle key, so neither the tileset nor the label changes.
            Frame(tool, Keys.W);
            Assert.Equal(TileSets.Prison, room.AltTileset);
            Assert.Equal("Prison", paintAlt.LowerLine);
        }

        /// <summary>
        /// Reads the private Viewers array by reflection. Each viewer's MyElement is the element in
        /// that slot, and null marks an empty slot.
        /// </summary>
        private static CheatSheetElement[] Slots(CheatSheetViewer viewer)
        {
            var viewers = (CheatSheetElementViewer[])typeof(CheatSheetViewer)
                .GetField("Viewers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(viewer);
            return viewers.Select(v => v.MyElement).ToArray();
        }

        [Fact]
        public void CheatSheetViewerGivesEachDistinctElementASlotOnlyWhenRefreshed()
        {
            var a = WorldEditorBase.CsPlayLevel;
            var b = WorldEditorBase.CsMainMenu;
            var c = RoomEditor.CsBackToWorldMap;
            var sheet = new CheatSheet();
            sheet.AddElement(a);
            sheet.AddElement(b);
            // a is added a second time; the viewer must still give it a single slot.
            sheet.AddElement(a);
            sheet.AddElement(c);
            var viewer = new CheatSheetViewer();

            viewer.CheatSheet = sheet;
            // Assigning the sheet fills no slot until the next Update.
            Assert.All(Slots(viewer), e => Assert.Null(e));
            viewer.Update(new GameTime());
            // Nine slots in all: the three distinct elements in order of first appearance, then
            // empty slots.
            Assert.Equal(new[] { a, b, c, null, null, null, null, null, null }, Slots(viewer));

            // Editing the sheet in place shows only after Refresh.
            sheet.ElementTable.Remove(b);
            // Assigning the same, now edited, sheet again is not seen as a change, so b keeps its
            // slot.
            viewer.CheatSheet = sheet;
            viewer.Update(new GameTime());
            Assert.Equal(b, Slots(viewer)[1]);
            viewer.Refresh();
            viewer.Update(new GameTime());
            Assert.Equal(new[] { a, c, null }, Slots(viewer).Take(3));
        }

        private FileNavigatorDialog OpenDialog(bool fileOpenMode, string filename, List<bool> results)
        {
            // One subfolder, one world file and one text file. The tests expect the list to show
            // the folder and the world file, and not the text file.
            Directory.CreateDirectory(Path.Combine(_folder, "Sub"));
            File.WriteAllText(Path.Combine(_folder, "Castle.maaap2"), "");
            File.WriteAllText(Path.Combine(_folder, "Notes.txt"), "");
            var dialog = new FileNavigatorDialog(fileOpenMode);
            dialog.SetFileAndFolder(filename, _folder);
            // Every close appends DialogResultOK, so results records both how many times the
            // dialog closed and how.
            dialog.Closed += (sender, e) => results.Add(dialog.DialogResultOK);
            dialog.Focus();
            return dialog;
        }

        [Fact]
        public void FileDialogOpensTheHoveredWorldFileOnOk()
        {
            var results = new List<bool>();
            var dialog = OpenDialog(true, "Keep.maaap2", results);
            // A name that does not exist yet is joined to the folder as given.
            Assert.Equal(Path.Combine(_folder, "Keep.maaap2"), dialog.CurrentFullFilename);

            // The list holds the folder, then the world file; typing is ignored when opening.
            Frame(dialog, Keys.Down);
            // The Down frame moved the highlight to the world file, whose full path becomes the
            // current filename.
            Frame(dialog, Keys.Q);
            Assert.Equal(Path.Combine(_folder, "Castle.maaap2"), dialog.CurrentFullFilename);
            Frame(dialog, Keys.Enter);

            Assert.Equal(new[] { true }, results);
        }

        [Fact]
        public void FileDialogSavesOnlyANamedFileAndBackCancels()
        {
            var results = new List<bool>();
            var dialog = OpenDialog(false, null, results);

            // With no name typed, Enter does not close the save dialog.
            Frame(dialog, Keys.Enter);
            Assert.Empty(results);
            Frame(dialog, Keys.K);
            // Typing K gives a lowercase "k", and the world extension is added to form the full
            // name.
            Assert.Equal(Path.Combine(_folder, "k.maaap2"), dialog.CurrentFullFilename);
            Frame(dialog, Keys.Enter);
            Assert.Equal(new[] { true }, results);

            // The first close took focus away, so the dialog must be refocused before it takes
            // Escape.
            dialog.Focus();
            Frame(dialog, Keys.Escape);
            Assert.Equal(new[] { true, false }, results);
        }
    }
}
