/*
 * Declares shared enumerations for input, map legends, menus, mouse buttons, player actions,
 * display modes, scarab spawning, music and sound effects, plus a room-change delegate. All values
 * are implicit except Songs.MAX, so each member's number is its position, and inserting a member
 * shifts every one after it.
 */
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille
{
	public enum InputMethods
	{
		/// <summary>
		/// None is 0, so an unassigned InputMethods field reads as None.
		/// </summary>
		None,
		Keyboard,
		Gamepad
	}

	public enum MapLegends
	{
		Normal,
		Secret,
		Objective,
		/// <summary>
		/// COUNT is one past the last legend (3 here), so it works as an exclusive bound rather
		/// than as a legend.
		/// </summary>
		COUNT
	}

	public enum MenuControlStyles
	{
		WindowedBackground,
		NoBackground
	}

	public enum MouseButtons
	{
		None,
		LeftButton,
		RightButton,
		CenterButton
	}
	
	public enum PlayerActions
	{
		// null action
		Nothing,

		// UI actions
		CursorUp,
		CursorDown,
		CursorLeft,
		CursorRight,

		AltCursorUp,
		AltCursorDown,
		AltCursorLeft,
		AltCursorRight,

		// Gameplay actions
		MoveUp,
		MoveDown,
		MoveLeft,
		MoveRight,
		MoveNeutral,
		Jump,
		Dash,
		SummonMouse,
		UseHat,
		EnterDoor,
		
		Pause,
		RestartRoom,

		// editor actions
		EditorPrevTool,
		EditCommandA,
		EditCommandB,
		EditCommandX,
		EditCommandY,
		EditSetSpawnPoint,
		EditorNextTool,
		Delete,
		EditToggleEditorMode,
		EditName_OLD,
		EditMisc,

		// cheat/debug actions
		Cheat,
		CheatAlt,

		// generic confirm/back actions (non-menu-specific)
		Back,
		OK,

		// non-menu actions, can be for either paradigm
		ClickToSelect,

		/// <summary>
		/// COUNT equals the number of actions before it, Nothing included, and changes whenever an
		/// action above it is added or removed.
		/// </summary>
		COUNT
	}

	public enum ResolutionModes
	{
		FullscreenFramed,
		FullscreenExpanded,
		Windowed,
		WindowedReduced
	}
	/// <summary>
	/// Signature for handlers told of a room change; they receive the room's definition together
	/// with its location.
	/// </summary>
	internal delegate void RoomChangedEventHandler(LevelData.RoomDef room, RoomLocation loc);

	public enum ScarabSpawnTypes
	{
		TossForward,
		Sleeping,
		RocketUpward,
		DropAndWalk,
		PlayerControlled
	}

	public enum Songs
	{
		NONE,

		Silence,
		Reunion,
		HeavyForest,
		Lunatix,
		Necromouser,
		DisasterGoat,
		Tension,
		OneWish,
		Restoration,
		Groove,
		Willing,
		AnotherCalling,
		PeacefulSheep,

		Farewell,
		Credits,

		/// <summary>
		/// MAX aliases Credits (15), so loops over songs must run up to and including MAX, unlike
		/// the exclusive COUNT members elsewhere.
		/// </summary>
		MAX = Credits,
	}

	public enum SoundEffects
	{
		/// <summary>
		/// None is 0 and is what any unset SoundEffects value holds.
		/// </summary>
		None,

		Tap,
		ArcConnect,
		ArcDisconnect,
		BoneRattle,
		DoorOpen,
		Explosion,
		FireShot,
		Jump,
		Land,
		PlankUp,
		PlankDown,
		Razz,
		RockThud,
		StoneMoveStart,
		StoneMoveEnd,
		ItemGet,
		PlayerDie,
		Warp,
		Recall,
		Dash,
		Boing,
		Squeak,
		ButtonDown,
		ButtonUp,
		CursorSelect,
		CursorMove,
		GameStart,
		Tablet,
		SheepWake,
		Skull,
		PowerOn,
		PowerOff,
		Woodbreak,
		TelraNixLogo,
		Machinery_LP,
		MagicHat,
		KeyPickup,
		KeyHitDoor,
		ElevatorStart,
		ElevatorStop,
		TimerReset,
		TimerStart,
		Mousey,
		Saw_LP,
		Rain_LP,
		Thunder,
		Wind_LP,
		Wind_Release,
		TowerCrumble,
		BoneDragonDevourKey,
		BoneDragonDie,
		BoneDragonSegmentBreak,
		CapeActivate,
		MedusaMalletActivate,
		MedusaMalletTurnToMouse,
		ValveDoorOpen,
		ValveDoorClose,
		NecroAltarStart,
		BlockCapture,
		FirePropagate,
		ReaperDie,
		RoomExit,
		RoomDoorSlam,
		RoomEnter,
		WorldMapRoomReveal,
		WorldMapRoomVisited,
		WorldMapShow,
		WorldMapHide,
		ScaryHum,
		ShacklesPulse,
		ShacklesTouch,
		ShacklesBreak,
		SheepOrbFlyToAltar,
		SheepOrbPickup,
		LowHumm,
		Quake_LP,
	}
}
