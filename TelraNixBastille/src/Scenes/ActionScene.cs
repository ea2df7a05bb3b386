using Microsoft.Xna.Framework;
using Steamworks;
using TelraNix.Bastille.Achievements;
using TelraNix.Bastille.Actors;
using TelraNix.Bastille.Graphics;
using TelraNix.Bastille.LevelData;
using TelraNix.Bastille.UI;

namespace TelraNix.Bastille.Scenes
{
	/// <summary>
	/// Plays the first room of a world. Back or Pause leaves for where the game was started from;
	/// Cheat beats the game and runs the ending.
	/// </summary>
	class ActionScene : Control
	{
		private Room _room;

		public WorldDef MyWorldDef { get; private set; }
		public GameState GameState { get; private set; }
		private ActionSceneModes _mode;

		/// <summary>
		/// A null gameState starts a new run.
		/// </summary>
		public void StartGame(WorldDef world, GameState gameState, ActionSceneModes mode)
		{
			MyWorldDef = world;
			GameState = gameState ?? new GameState();
			_mode = mode;

			RoomDef roomDef = world.Rooms[0];
			_room = new Room(roomDef, roomDef.DefaultTileset, false);
			GameState.RoomsVisited.Add(roomDef.ID);
			SceneManager.EnterScene(GameScenes.Action, hardSwap: true);
		}

		public override void Update(GameTime gameTime)
		{
			if (_room != null)
			{
				_room.Update();
				GameState.TotalTime += gameTime.ElapsedGameTime;
			}
			base.Update(gameTime);
		}

		public override void HandleInput()
		{
			if (MyController.IsActionNew(PlayerActions.Cheat))
			{
				BeatGame();
			}
			else if (MyController.IsActionNew(PlayerActions.Back) || MyController.IsActionNew(PlayerActions.Pause))
			{
				_room = null;
				SceneManager.EnterScene(_mode == ActionSceneModes.SingleRoomFromEditor ? GameScenes.Editor : GameScenes.SplashScreen, hardSwap: true);
			}
			base.HandleInput();
		}

		private void BeatGame()
		{
			_room = null;
			GameState.IsGameBeaten = true;
			ReportAchievements(GameState);
			SceneManager.EnterScene(GameScenes.FinalShot, hardSwap: false);
		}

		/// <summary>
		/// Checks the achievements that have a header and reports each one accomplished.
		/// </summary>
		internal static void ReportAchievements(GameState gameState)
		{
			var achievements = new GameStateAchievement[]
			{
				new SecretFoundAchievement(),
				new SpeedRunAchievement(),
				new SheepFoundAchievement(),
				new SecretsBeatenAchievement(),
				new SecretsRevealedAchievement()
			};
			foreach (GameStateAchievement achievement in achievements)
			{
				if (achievement.Header != null && achievement.CheckIfAccomplished(gameState))
				{
					Steam.SetAchievement(achievement.Header.ApiName);
				}
			}
		}

		protected override void DrawMe(RenderGroup rg)
		{
			if (_room != null)
			{
				_room.Draw(rg);
			}
			base.DrawMe(rg);
		}
	}
}
