/*
 * Declares the contracts game objects implement to report gear rotation, looping sound,
 * match-three state, door keys, light sources and door lock state. It also declares small enums
 * and a render mask used across the game.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Squared.Illuminant;
using TelraNix.Bastille.Action;
using TelraNix.Bastille.LevelData;

namespace TelraNix.Bastille
{
	internal interface IGearMechanism
	{
		RotationDirections GearRotation { get; }
	}

	public interface ILoopingSoundEmitter
	{
		bool IsMakingSound { get; }
		Audio.Sfx EmitterSound { get; }
	}

	public interface IMatchThreeBlock
	{
		int ColorID { get; }
		bool CleanMeUp { get; }
		void Match();

		event ActorEventHandler Destroyed;
		Physics.KinematicBody KinematicBody { get; }
	}

	internal interface IKey
	{
		DoorTypes DoorType { get; }
		void SetSecuritySystem(SecuritySystem security);
	}

	public interface ILightProvider
	{
		bool ForegroundLightAffectsGadgets { get; }
		bool BackgroundLightAffectsGadgets { get; }

		/// <summary>
		/// Each provider supplies separate foreground and background light sources, and each source
		/// is paired with a flag saying whether it affects gadgets.
		/// </summary>
		LightSource ForegroundLightSource { get; }
		LightSource BackgroundLightSource { get; }

		event EventHandler Destroyed;
	}

	internal interface IDoor
	{
		/// <summary>
		/// This is settable, unlike DoorType, so other code can change a door's lock state while
		/// its type stays fixed.
		/// </summary>
		DoorLockStates CurrentState { get; set; }
		DoorTypes DoorType { get; }
	}

	public enum LightingLayers
	{
		Foreground,
		ForegroundBottom,
		Background,
		BackgroundBottom,
	}

	internal enum MouseGarments
	{
		None,
		Hat,
		Cape,
		Statue
	}

	public enum MoveSpeeds
	{
		DoesNotMove,
		VerySlow,
		Slow,
		Normal,
		Fast,
		VeryFast,
	}

	internal enum OrbObtainedStates
	{
		NothingHere,
		OrbRevealed,
		OrbObtained,
		FragmentRevealed,
		FragmentObtained
	}

	public enum PauseMenuModes
	{
		IntroLevel,
		Hub,
		Subregion,
		UserEditing,
	}

	public struct LayerRenderMask
	{
		/// <summary>
		/// All flags default to false, so default(LayerRenderMask) hides no layer.
		/// </summary>
		public bool HideBackground;
		public bool HideForeground;
		public bool HideDoodads;
		public bool HideCreatures;
	}

	public enum LightLevels
	{
		HighNoon,
		Afternoon,
		Dusk,
		Nightfall,
		Midnight,
	}

	public interface IKeyboardTextConsumer
	{
		void SetKeyboardText(string text);
	}
}
