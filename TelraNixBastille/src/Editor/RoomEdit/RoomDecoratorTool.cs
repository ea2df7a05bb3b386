/*
 * An editor tool for marking room tiles to use the room's alternate tileset. Its cheat sheet lists
 * the controls and shows the default and alt tileset names, refreshed in SetRoom and whenever the
 * alt tileset is cycled. Each HandleInput moves the room cursor first. It then paints the cursor's
 * tile as alt with EditCommandA or as default with EditCommandX. Finally it steps the room's alt
 * tileset with the alternate cursor's left and right.
 */
using TelraNix.Bastille;
using TelraNix.Bastille.LevelData;
using TelraNix.Bastille.Input;
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille.Editor.RoomEdit
{
    class RoomDecoratorTool : RoomEditToolBase
    {
        private CheatSheetElement _csSetAltTileset;
        private CheatSheetElement _csPaintAlt;
        private CheatSheetElement _csPaintNormal;

        public RoomDecoratorTool(RoomCursor roomCursor) : base(roomCursor)
        {          
            _myCheatSheet = new CheatSheet()
            { 
                TitleText = "Alt Tileset Decorator", 
                SubtitleText = "(For Dual Tilesets)" 
            };

            _csPaintAlt = new CheatSheetElement("Paint Alt Tileset");
            _csPaintAlt.SetMappedAction(PlayerActions.EditCommandA);
            _myCheatSheet.AddElement(_csPaintAlt);

            _csPaintNormal = new CheatSheetElement("Paint Default Tileset");
            _csPaintNormal.SetMappedAction(PlayerActions.EditCommandX);
            _myCheatSheet.AddElement(_csPaintNormal);

            _csSetAltTileset = new CheatSheetElement("Change Alt Tileset");
            // The alt-tileset change is bound to the alternate cursor's left and right only.
            _csSetAltTileset.SetMappedAction(MyController.AltCursor, horizontalOnly:true);
            _myCheatSheet.AddElement(_csSetAltTileset);

            _myCheatSheet.AddElement(WorldEditorBase.CsPlayLevel);
            _myCheatSheet.AddElement(RoomEditor.CsBackToWorldMap);
            _myCheatSheet.AddElement(WorldEditorBase.CsMainMenu);
        }

        public override void SetRoom(RoomDef room)
        {
            // A null room leaves the previous tileset labels in place but is still passed on to
            // the base.
            if (room != null)
            {
                _csPaintNormal.LowerLine = room.DefaultTileset.ToString();
                _csPaintAlt.LowerLine = room.AltTileset.ToString();
            }
            base.SetRoom(room);
        }

        public override void HandleInput()
        {
            base.HandleInput();
            Directions dir = MyController.Cursor.GetSmartDirection();
            RoomCursor.Move(dir);

            // EditCommandA is checked first, so if both commands are set the tile is painted with
            // the alt tileset.
            if (MyController.IsActionSet(PlayerActions.EditCommandA))
            {
                _myRoom.SetAltTileset(RoomCursor.Location, true);
            }
            else if (MyController.IsActionSet(PlayerActions.EditCommandX))
            {
                _myRoom.SetAltTileset(RoomCursor.Location, false);
            }
            // Up and down on the alternate cursor are ignored. Only Left and Right cycle the
            // tileset and refresh the alt label.
            Directions newAltTilesetSelection = MyController.AltCursor.GetNewDirectionPressed();
            if (newAltTilesetSelection == Directions.Left)
            {
                _myRoom.PrevAltTileset();
                _csPaintAlt.LowerLine = _myRoom.AltTileset.ToString();
            }
            else if (newAltTilesetSelection == Directions.Right)
            {
                _myRoom.NextAltTileset();
                _csPaintAlt.LowerLine = _myRoom.AltTileset.ToString();
            }
        }
    }
}
