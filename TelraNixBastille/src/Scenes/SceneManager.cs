using System.Collections.Generic;
using Microsoft.Xna.Framework;
using TelraNix.Bastille.Editor;
using TelraNix.Bastille.Graphics;
using TelraNix.Bastille.Scenes.FinalShot;
using TelraNix.Bastille.UI;

namespace TelraNix.Bastille.Scenes
{
	/// <summary>
	/// Holds the scenes and runs the current one. A scene change takes effect at the start of the
	/// next Update, so the handlers that asked for it (a control closing, say) finish first.
	/// </summary>
	static class SceneManager
	{
		private static readonly Dictionary<GameScenes, Control> Scenes = new Dictionary<GameScenes, Control>();
		private static GameScenes? _nextScene;
		private static Fader _fader;

		private static GameScenes _currentScene;
		public static WorldEditorBase WorldEditorInstance { get; private set; }
		public static ActionScene ActionSceneInstance { get; internal set; }

		/// <summary>
		/// Builds every scene afresh and enters the splash screen.
		/// </summary>
		public static void Initialize()
		{
			ActionSceneInstance = new ActionScene();
			WorldEditorInstance = new WorldEditorBase();
			Scenes.Clear();
			Scenes[GameScenes.SplashScreen] = new SplashScreen(BastilleGame.Instance.SplashScreenSuppressed);
			Scenes[GameScenes.Action] = ActionSceneInstance;
			Scenes[GameScenes.Editor] = WorldEditorInstance;
			foreach (Control scene in Scenes.Values)
			{
				scene.Visible = false;
			}

			_fader = new Fader(new Envelope() { Attack = 30, Hold = 0, Release = 30 });
			_fader.Visible = false;
			_fader.FadeInComplete += (sender, eventArgs) => _fader.Visible = false;

			_currentScene = GameScenes.SplashScreen;
			EnterScene(GameScenes.SplashScreen, hardSwap: true);
			SwapToNextScene();
		}

		/// <summary>
		/// With hardSwap the new scene is cut to; otherwise the screen fades out and the new
		/// scene fades in.
		/// </summary>
		public static void EnterScene(GameScenes scene, bool hardSwap)
		{
			_nextScene = scene;
			if (!hardSwap)
			{
				_fader.Visible = true;
				_fader.FadeOut();
			}
		}

		private static void SwapToNextScene()
		{
			GameScenes scene = _nextScene.Value;
			_nextScene = null;
			// The ending is built afresh each time, so it always starts from the standing tower.
			if (scene == GameScenes.FinalShot)
			{
				Scenes[scene] = new FinalShotScene();
			}
			Control old;
			if (Scenes.TryGetValue(_currentScene, out old))
			{
				old.Visible = false;
			}
			_currentScene = scene;
			Scenes[scene].Focus();
			if (_fader.Visible)
			{
				_fader.FadeIn();
			}
		}

		public static void Update(GameTime gameTime)
		{
			if (_nextScene.HasValue && !_fader.IsFading)
			{
				SwapToNextScene();
			}
			Scenes[_currentScene].Update(gameTime);
			if (_fader.Visible)
			{
				_fader.Update(gameTime);
			}
		}

		public static void Draw(RenderGroup rg)
		{
			Scenes[_currentScene].Draw(rg);
			if (_fader.Visible)
			{
				_fader.Draw(rg);
			}
		}
	}
}
