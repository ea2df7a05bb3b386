namespace TelraNix.Bastille
{
	// layers are sorted BACKWARDS (LayerDepth increases toward the background)
	public enum SpriteLayers
	{
		/// <summary>
		/// NONE is 0 and the rest are numbered by position. Earlier members are drawn over later
		/// ones, so moving a member changes what it covers and what covers it.
		/// </summary>
		NONE,

		/// <summary>
		/// Capitalised members mark group boundaries rather than drawn layers. A layer belongs to
		/// the range after the marker above it, so moving it across a marker changes its group.
		/// </summary>
		UI_START,

		// overlaid entirely on top of everything else
		UILetterbox,

		UIZoneNameText,
		UIZoneNameTextShadow,
		UIZoneNameTextBackdrop,

		// the secret passage screen flash overlay (do not put other things below this)
		FaderOverlay,

		// describes what you are seeing
		UIDialogText,
		// backdrop behind the colored describing text
		UIDialogBackdrop,

		// door highlight goat glow on the pause map
		UIRoomIconGoatGlow,

		// door highlight goat icon on the pause map
		UIRoomIconGoat,

		// overlaid on top of everything but above the fader and unlock effects
		UICursor,

		// goes over everything but the zoom-in effect
		UiRoomBorder,	// light color that borders the collected room color

		// over the pause map room region but below the room tiles and above the background fill
		UIRoomIconsArrows,
		UIRoomIconsRim,	// this white border also appears on the pause map

		// over the room tiles but below the 'required keys' icons... highlights the current room
		UIRoomHighlight,	// the arrow on the pause map and the padlock on the big map

		// the auto-tiling border around the rooms used for highlighting special rooms (sealed door, secret passage exit)
		UIRoomIconsWallBorders,

		// over the room tiles but below the tiles drawn for the room
		UIRoomIconsSealedIcon,

		// the region edges and horizontal/vertical edge lines and room tiles of the pause map
		UIRoomIcons,
		
		UIText,
		UITextShadow,
		UICursorBox,

		UIWindowBorder,

		// just below the backdrop
		UIGraphics,

		// generic backdrop for menus and what-not
		UIBackdrop,
		UIBehindBackdrop,

		StoryTextFader,

		// action-sprite overlay area
		ACTIONOVERLAYS_START,

		// this is usually (not always) overlaid by tiles and other stuff
		ActionOverlay,

		// background, level geometry area
		DOODADS_START, // NOT unlit

		ActionFader,

		ForegroundClouds,

		SheepGodRays,

		Shrouds,

		Doodads,
		
		// UNLIT AREA
		UNLIT_START,

		EditorStartPositionSprite,
		EditorRoomCursor,
		BackgroundRoomCursor,

		CollisionRectDynamic,
		CollisionRectKinematic,
		// lightning etc. overlaid on environment blocks (lightning is also lit)
		EditorOverlay,

		// cape path
		HintSprites,

		Fire,

		MysticParticles,

		StarParticles,

		EnvironmentForegroundCorona,
		
		Plasma,

		EnvironmentVineGlow,
		
		// GEOMETRY (unlit) BEGINS HERE
		FOREGROUND_START,

		Sheep,

		PlayerDust,

		MagicHat,
		Mouse,
		Player,
		PlayerTrail,

		WarpRipple,

		// generic dynamic things that don't usually have lighting
		GENERIC_DYNAMICS,

		Particles,
		Debris,
		EnvironmentForegroundDecals,
		EnvironmentForeground,

		DustPlumes,

		Creatures,

		// generic kinematic things for misc backdrop stuff (not always assigned lighting though)
		GENERIC_KINEMATICS,

		EnvironmentForegroundTorches,
		
		// merged tiles
		EnvironmentBlockMergeTilesHorizontal,
		EnvironmentBlockMergeTilesVertical,
		EnvironmentMovingThingDecals,
		EnvironmentMovingThings,
		EnvironmentWallMergeTilesHorizontal,
		EnvironmentWallMergeTilesVertical,
		EnvironmentIceCover,
		// end of merged tiles
		
		// vines
		EnvironmentVineMerge,	// hanging vines
		EnvironmentVines,
		EnvironmentVineCracks,

		EnvironmentWalls,

		// more doodads
		Tickers,
		EnvironmentButtonDecals,
		EnvironmentButtons,
		EnvironmentTrapDoorsLifted,
		
		Sawblades,

		Dust,

		EnvironmentSkullSwitches,
		EnvironmentGears,
		EnvironmentBelts,
		EnvironmentLargeGears1,
		EnvironmentLargeGears2,
		EnvironmentLargeGears3,
		EnvironmentLargeGears4,
		EnvironmentStoryTablets,

		// zero-depth, non-parallax
		UNLIT_BACKGROUND_START,

		TabletPentagrams,

		//GEOMETRY (unlit) ENDS HERE
		BACKGROUND_START,

		DoorFogMiniGlow,
		DoorFogBigGlow,
		
		GodRays,
		
		GodRaysSplit,

		EnvironmentDoors,

		BackgroundShapes,

		BackgroundClouds,

		EnvironmentBehindGears,

		EnvironmentBackgroundSecretKey,
		EnvironmentBackgroundKeyholder,
		EnvironmentBackgroundTorches,

		EnvironmentBackgroundChainGears,
		EnvironmentBackgroundAboveRails,
		EnvironmentBackgroundRails,
		EnvironmentBackgroundTabletText,
		EnvironmentBackgroundTablets,
		EnvironmentTrapDoorsFallen,
		EnvironmentBackgroundChains,
		EnvironmentBackgroundRear,
		EnvironmentBackgroundDecals,
		EnvironmentBackgroundBehindRails,
		
		// levels of door
		BackgroundEntranceDoor,
		// backdrop
		Background,
		// ornaments, hung on the back of the backdrop
		BackgroundOrnaments,

		EnvironmentHugeGears,

		// behind the entire interface
		BackgroundFill,

		// vignette
		EnvironmentAmbientOcclusion,

		/// <summary>
		/// MAXIMUM must stay last. Its value is the number of members before it, including NONE,
		/// which suits sizing per-layer arrays.
		/// </summary>
		MAXIMUM,
	}

	public enum StageTypes_Legacy
	{
		Intro,
		Stage1,
		Stage2,
		Stage3,
		Stage4,
		Stage5,
		Stage6,
		Stage7,
		Stage8,
		FinalStage,
		MainHub,
		None,

		/// <summary>
		/// TOTAL_COUNT is an alias of None (10). It counts Intro through MainHub, so None also
		/// marks the end of the real stages.
		/// </summary>
		TOTAL_COUNT = None,
	}

	public enum StoryTextTypes
	{
		Mouse,
		SleepingSheep,
		RescuedSheep,
		GhostAnimal,
		Tutorial,
	}

	public enum SwitchModes
	{
		/// <summary>
		/// DoNothing is 0, the default for an unset mode.
		/// </summary>
		DoNothing,
		On,
		Off
	}
	
	public enum TextLayouts
	{
		LeftJustified,
		Centered,
		CenteredColumnLeft,
		CenteredColumnRight,
	}

	public enum ThingProperties
	{
		/// <summary>
		/// Values are implicit, so a new property should go at the end; inserting one renumbers
		/// every property after it.
		/// </summary>
		Direction,
		MoveSpeed,
		Rotation,
		GroupID,
		SwitchMode,
		StageID,
		StyleIndex,
		IsRail,
		InstanceID,
		IsBackdropThing,
		Merge,
		Name,
	}
}
