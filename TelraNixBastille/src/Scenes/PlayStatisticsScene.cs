/*
 * Shows the end-of-game statistics screen. The constructor builds all text sprites with fixed
 * colours and header texts, plus a fader, and keeps the scene hidden. When the scene gains focus
 * it fades in and fills the value sprites from the action scene's GameState. Pressing Back starts
 * a fade-out and silences the music, and when the fade-out completes the scene closes and the
 * Closed handler enters the splash screen. DrawMe draws only the sprites stored in _textSprites,
 * in the order they were added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TelraNix.Bastille.UI;
using TelraNix.Bastille.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace TelraNix.Bastille.Scenes
{
	class PlayStatisticsScene : Control
	{
		private TextSprite ManagedToEscapeSprite;

		private TextSprite CampaignNameSprite;
		private TextSprite AuthorNameSprite;

		private TextSprite TotalTimeHeaderSprite;
		private TextSprite TotalTimeSprite;

		private TextSprite CompletionLevelHeaderSprite;
		private TextSprite CompletionLevelSprite;

		private TextSprite DiedHeaderSprite;
		private TextSprite DiedSprite;

		private Fader Fader;
		/// <summary>
		/// Every sprite is added here in the constructor, and DrawMe draws only this list, so any
		/// new sprite must be added to it to appear.
		/// </summary>
		private List<TextSprite> _textSprites = new List<TextSprite>();

		public PlayStatisticsScene()
		{
			ManagedToEscapeSprite = Scribe.CreateTextSprite(Fonts.Vinque);
			ManagedToEscapeSprite.Text = MenuStrings.SoYouManagedToEscape;
			ManagedToEscapeSprite.DrawColor = Color.LightGray;
			// Center is always called after Text is set, both here and in the focus handler, since
			// value sprites get their text only when the scene is focused.
			ManagedToEscapeSprite.Center(1);
			_textSprites.Add(ManagedToEscapeSprite);

			CampaignNameSprite = Scribe.CreateTextSprite(Fonts.VinqueUltra);
			CampaignNameSprite.DrawColor = Color.Gold;
			_textSprites.Add(CampaignNameSprite);

			AuthorNameSprite = Scribe.CreateTextSprite(Fonts.Vinque);
			AuthorNameSprite.DrawColor = Color.Gold;
			_textSprites.Add(AuthorNameSprite);

			TotalTimeHeaderSprite = Scribe.CreateTextSprite(Fonts.Vinque);
			TotalTimeHeaderSprite.Text = MenuStrings.TotalTime;
			TotalTimeHeaderSprite.DrawColor = Color.LightBlue;
			TotalTimeHeaderSprite.Center(8);
			_textSprites.Add(TotalTimeHeaderSprite);

			TotalTimeSprite = Scribe.CreateTextSprite(Fonts.Vinque);
			TotalTimeSprite.DrawColor = Color.White;
			_textSprites.Add(TotalTimeSprite);

			CompletionLevelHeaderSprite = Scribe.CreateTextSprite(Fonts.VinqueUltra);
			CompletionLevelHeaderSprite.Text = "";
			CompletionLevelHeaderSprite.DrawColor = Color.LightBlue;
			CompletionLevelHeaderSprite.Center(16);
			_textSprites.Add(CompletionLevelHeaderSprite);

			CompletionLevelSprite = Scribe.CreateTextSprite(Fonts.Vinque);
			CompletionLevelSprite.DrawColor = Color.White;
			_textSprites.Add(CompletionLevelSprite);

			DiedHeaderSprite = Scribe.CreateTextSprite(Fonts.Vinque);
			DiedHeaderSprite.Text = MenuStrings.Died;
			DiedHeaderSprite.DrawColor = Color.LightBlue;
			DiedHeaderSprite.Center(12);
			_textSprites.Add(DiedHeaderSprite);

			DiedSprite = Scribe.CreateTextSprite(Fonts.Vinque);
			DiedSprite.DrawColor = Color.Red;
			_textSprites.Add(DiedSprite);

			Envelope envelope = new Envelope()
			{
				Attack = 30,
				Hold = 60,
				Release = 60
			};
			// The fader uses the Attack/Hold/Release envelope defined just above.
			Fader = new Fader(envelope);
			Fader.Layer = SpriteLayers.FaderOverlay;
			// Disabling the fader after fade-in stops its overlay, and the end of fade-out calls
			// Close, which PlayStatisticsScene_Closed follows up by returning to the splash
			// screen.
			Fader.FadeInComplete += (sender, eventArgs) => Fader.Enabled = false;
			Fader.FadeOutComplete += (sender, eventArgs) => Close();

			AddChildControl(Fader);
			Focused += new EventHandler(PlayStatisticsScene_Focused);
			Closed += new EventHandler(PlayStatisticsScene_Closed);
			Visible = false;
		}

		void PlayStatisticsScene_Focused(object sender, EventArgs e)
		{
			Fader.FadeIn();

			// If GameState is null, the fade-in still runs, but the value sprites keep whatever
			// text they already had.
			GameState gameState = SceneManager.ActionSceneInstance.GameState;

			if(gameState != null)
			{
				CampaignNameSprite.Text = "Stronghold of Toragos";
				CampaignNameSprite.Center(3);

				TotalTimeSprite.Text = gameState.TotalTimeString;
				TotalTimeSprite.Center(10);

				// Both values are floats so the division is not truncated. For example, 60 rooms
				// visited gives 60/121*100 = 49.59 after F2 formatting.
				float totalRoomsInGame = 121;
				float roomsDiscovered = gameState.GetRoomsVisited();

				float discovery_value = (roomsDiscovered / totalRoomsInGame) * 100;

				System.Text.StringBuilder builder = new System.Text.StringBuilder();
				builder.Append("Room Discovery: ");
				builder.AppendLine(discovery_value.ToString("F2") + "%");

				builder.Append("Sheep Rescued: ");
				builder.AppendLine(gameState.GetSheepObtainedCount().ToString() + " of 16");

				// The glass fragment line is added only when at least one has been earned, so a
				// zero count leaves it out.
				int glassFragmentCount = gameState.GetSecretRoomsBeaten();

				if (glassFragmentCount > 0)
				{
					builder.Append("Glass Fragments: ");
					builder.AppendLine(glassFragmentCount.ToString() + " of 14");
				}

				// AppendLine ends each stat with a newline, so this one sprite shows two or three
				// lines.
				CompletionLevelSprite.Text = builder.ToString();
				CompletionLevelSprite.Center(20);

				DiedSprite.Text = string.Format("{0} {1}", gameState.TotalDeathCount, MenuStrings.TimesSuffix);
				DiedSprite.Center(14);
			}
		}

		private void PlayStatisticsScene_Closed(object sender, EventArgs e)
		{
			SceneManager.EnterScene(GameScenes.SplashScreen, true);
		}

		public override void HandleInput()
		{
			// Reacts only to a new press of Back and ignores it while a fade is running, so
			// repeated presses cannot restart the fade-out or the silence.
			if (MyController.IsActionNew(PlayerActions.Back))
			{
				if (!Fader.IsFading)
				{
					Fader.FadeOut();
					Songs.Silence.Play();
				}
			}
			base.HandleInput();
		}

		protected override void DrawMe(RenderGroup rg)
		{
			foreach(TextSprite item in _textSprites)
			{
				item.Draw(rg);
			}

			base.DrawMe(rg);
		}
	}
}
