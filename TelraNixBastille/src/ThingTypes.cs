/*
 * Gives each level thing type a fixed numeric ID. IDs are grouped in ranges with gaps, so the
 * numbers stay put when members are added or removed.
 */
using System;

namespace TelraNix.Bastille
{
	/// Original level editor thing IDs
	public enum ThingTypes
	{
		/// <summary>
		/// This is 0, so a default or unset ThingTypes value reads as Emptiness.
		/// </summary>
		Emptiness = 0,

		Wall = 1,
		WoodWall = 2,
		BoneWall = 3,
		HalfWall = 4,

		IceCover = 9,

		StoneBlock = 10,
		WoodCrate = 11,
		IceBlock = 12,
		
		IceWall = 13,
		DummyConductor = 14,
		
		BackgroundPanel = 15,
		PlasmaBlock = 16,
		ForegroundDecoration = 17,
		TntBlock = 18,

		LightningMachine = 20,
		Gargoyle = 21,

		BuzzSaw = 22,
		BuzzSawReversed = 23,

		ForegroundTorch = 30,
		BackgroundTorch = 31,
		BackgroundLight = 32,
		DustMotes = 33,

		Shroud = 41,

		/// <summary>
		/// These keep their IDs but are marked Obsolete, so code that names them gets flagged,
		/// while casting the stored numbers still yields them.
		/// </summary>
		[Obsolete] StraightRailDeprecated = 42,
		[Obsolete] CrossRailDeprecated = 43,
		[Obsolete] ElbowRailDeprecated = 44,
		[Obsolete] TerminalRailDeprecated = 45,

		EmptyRailDeprecated = 46,


		ConveyorBelt = 50,
		GearBlock = 51,
		TntWheel = 52,

		TrapDoor = 54,

		[Obsolete] ElevatorDeprecated = 55,

		PerpetualConveyorBelt = 57,
		ReversingConveyorBelt = 58,

		ShroudedMovingBlock = 60,

		FloorSwitch = 80,
		PressurePlateSpringloaded = 81,

		[Obsolete] BlockBumpSensor_Legacy = 84,

		BlockBackgroundSensor = 86,
		SkullSensor = 87,

		[Obsolete] RegionEntrance_legacy = 90,

		SecretDoor = 91,

		StoryTabletMouse = 92,
		SleepingSheep = 93,
		SheepTablet = 94,
		RoomExit = 95,
		RescuedSheep = 96,

		MousePickup = 97,
		SheepTabletAlwaysShown = 98,

		MagicHatPickup = 103,

		KeyPickup = 112,

		BackgroundOrnament = 119,
		BackgroundOrnament2 = 120,

		/// <summary>
		/// Reaper starts the 200 range, which runs through BackgroundShapes at 238.
		/// </summary>
		Reaper = 200,

		SecretDoorKey = 210,

		TutorialTablet = 211,

		LinkBlock = 212,
		BoneBlock = 213,

		ValveTrapDoor = 214,

		DecorativeGear = 215,

		Fan = 216,

		[Obsolete] ChainDriverDeprecated = 217,
		[Obsolete] ChainCarDeprecated = 218,

		PowerSpring = 219,
		[Obsolete] GhostLightDeprecated = 220,

		IceShroud = 221,

		WaterfallGenerator = 222,

		GhostWall = 223,

		NecroAltar = 224,

		SpringHatPickup = 225,

		MatchThreeIceBlock = 226,

		BoneDragonSpawner = 227,

		StatueHatPickup = 228,

		ReversingTrapDoor = 229,

		GhostAnimalTablet = 230,

		Signpost = 231,

		SecretKeyBarrier = 232,

		MonumentStone = 233,

		UnstableWall = 234,

		MatchThreeIceBlockWithKey = 235,

		BacktrackDoor = 236,

		BlockCatcher = 237,

		BackgroundShapes = 238,

		// implicit thing types

		NamedTriggerZone = 400,

		/// <summary>
		/// IDs from 400 up sit apart from the placed-thing ranges below them.
		/// </summary>
		LightCollector = 401,

		LightEmitter = 402,


		// End game object IDs

		Sunstone = 450,
		/// <summary>
		/// End-game objects take 450 and 451, above every other ID.
		/// </summary>
		Sunshard = 451,
	}
}
