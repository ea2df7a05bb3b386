using TelraNix.Bastille.Input;
using TelraNix.Bastille.LevelData;

namespace TelraNix.Bastille.Editor.RoomEdit
{
    /// <summary>
    /// A room editor tool: it edits the room at the cursor and has its own cheat sheet.
    /// </summary>
    abstract class RoomEditToolBase
    {
        protected CheatSheet _myCheatSheet;
        protected RoomDef _myRoom;

        protected RoomEditToolBase(RoomCursor roomCursor)
        {
            RoomCursor = roomCursor;
        }

        public RoomCursor RoomCursor { get; private set; }

        public CheatSheet CheatSheet
        {
            get { return _myCheatSheet; }
        }

        public EntityController MyController
        {
            get { return User.PlayerOneController; }
        }

        public virtual void SetRoom(RoomDef room)
        {
            _myRoom = room;
        }

        public virtual void HandleInput()
        {
        }
    }
}
