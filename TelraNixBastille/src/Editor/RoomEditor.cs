/*
 * Edits one RoomDef over the world editor. Input goes first to its single tool and then to its own
 * back, play and main-menu checks. It listens to the room's layer and alt-tileset events only to
 * set a changed flag. DrawRoom then rebuilds the drawable Room at the next draw instead of on
 * every edit. Nothing is drawn until SetRoom has been called, and WorldEditorBase calls DrawRoom
 * too while this control is hidden.
 */
using System;
using TelraNix.Bastille.Actors;
using TelraNix.Bastille.Editor.RoomEdit;
using TelraNix.Bastille.Graphics;
using TelraNix.Bastille.LevelData;
using TelraNix.Bastille.UI;

namespace TelraNix.Bastille.Editor
{
    /// <summary>
    /// Edits one room with the current tool: shows the room as it plays, the cursor and the
    /// tool's cheat sheet. CsBackToWorldMap closes it, back to the world editor.
    /// </summary>
    class RoomEditor : Control
    {
        /// <summary>
        /// Built with WorldEditorBase's helper, so its key comes from the Back action's current
        /// mapping.
        /// </summary>
        public static readonly CheatSheetElement CsBackToWorldMap = WorldEditorBase.CreateElement("Back to World", PlayerActions.Back);

        private readonly WorldEditorBase _worldEditor;
        private readonly RoomCursor _roomCursor = new RoomCursor();
        /// <summary>
        /// The only tool; the cheat sheet viewer shows this tool's sheet, not the world editor's.
        /// </summary>
        private readonly RoomEditToolBase _tool;
        private readonly CheatSheetViewer _cheatSheetViewer;
        private RoomDef _roomDef;
        private Room _room;
        private bool _roomChanged;

        public RoomEditor(WorldEditorBase worldEditor)
        {
            _worldEditor = worldEditor;
            _tool = new RoomDecoratorTool(_roomCursor);
            _cheatSheetViewer = new CheatSheetViewer();
            _cheatSheetViewer.CheatSheet = _tool.CheatSheet;
            // Right-aligned, with a 16 pixel gap from the screen's right edge and from its top.
            _cheatSheetViewer.TopLeftPosition = new PointPx(Screen.Width - _cheatSheetViewer.Width - 16, 16);
            AddChildControl(_cheatSheetViewer);
        }

        public void SetRoom(RoomDef room)
        {
            // Unhooking the previous room stops its events from marking this editor changed;
            // setting the same room again leaves one handler per event.
            if (_roomDef != null)
            {
                _roomDef.LayerChanged -= RoomDef_LayerChanged;
                _roomDef.AltTilesetChanged -= RoomDef_AltTilesetChanged;
            }
            _roomDef = room;
            _roomDef.LayerChanged += RoomDef_LayerChanged;
            _roomDef.AltTilesetChanged += RoomDef_AltTilesetChanged;
            // The cursor is clamped into the new room before the tool receives it.
            _roomCursor.SetRoom(room);
            _tool.SetRoom(room);
            _cheatSheetViewer.Refresh();
            // This forces a rebuild at the next draw, even when the room has not been edited.
            _roomChanged = true;
        }

        void RoomDef_LayerChanged(RoomDef room, RoomLocation loc)
        {
            _roomChanged = true;
        }

        void RoomDef_AltTilesetChanged(object sender, EventArgs e)
        {
            _roomChanged = true;
            // The tool's sheet names the alt tileset.
            _cheatSheetViewer.Refresh();
        }

        public override void HandleInput()
        {
            // The tool sees the input first; the else-if chain below then runs at most one command
            // per frame.
            _tool.HandleInput();
            if (MyController.IsActionNew(CsBackToWorldMap.MappedAction))
            {
                Close();
            }
            else if (MyController.IsActionNew(WorldEditorBase.CsPlayLevel.MappedAction))
            {
                _worldEditor.PlayLevel();
            }
            else if (MyController.IsActionNew(WorldEditorBase.CsMainMenu.MappedAction))
            {
                _worldEditor.GoToMainMenu();
            }
            base.HandleInput();
        }

        /// <summary>
        /// The room is built again after an edit, so it shows as the action scene draws it.
        /// </summary>
        internal void DrawRoom(RenderGroup rg)
        {
            if (_roomChanged && _roomDef != null)
            {
                // Rebuilt from the room's default tileset, which drops the previous Room object.
                _room = new Room(_roomDef, _roomDef.DefaultTileset, true);
                _roomChanged = false;
            }
            if (_room != null)
            {
                _room.Draw(rg);
            }
        }

        protected override void DrawMe(RenderGroup rg)
        {
            DrawRoom(rg);
            // Queued after the room so the cursor outline is drawn over it.
            _roomCursor.Draw(rg);
            base.DrawMe(rg);
        }
    }
}
