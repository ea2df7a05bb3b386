using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TelraNix.Bastille
{
	/// <summary>
	/// Shown when the game fails: a window with the exception's text. Escape or closing the
	/// window ends it.
	/// </summary>
	class CrashDebugGame : Game
	{
		private const int Margin = 16;

		private readonly Exception _exception;
		private readonly GraphicsDeviceManager _graphics;
		private SpriteBatch _spriteBatch;
		private SpriteFont _font;
		private string _text;

		public CrashDebugGame(Exception exception)
		{
			_exception = exception;
			// The game that failed left its GL context queued for deletion on a display that
			// has since been closed; the framework would delete it in this game's first frame and
			// crash, so the stale handle is dropped.
			((IList)typeof(GraphicsDevice).GetField("_disposeContexts", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
			_graphics = new GraphicsDeviceManager(this);
			_graphics.PreferredBackBufferWidth = 1280;
			_graphics.PreferredBackBufferHeight = 720;
			Content.RootDirectory = "Content";
			Window.Title = "TelraNix Bastille: error";
			IsMouseVisible = true;
			Console.Error.WriteLine(exception);
		}

		protected override void LoadContent()
		{
			_spriteBatch = new SpriteBatch(GraphicsDevice);
			_font = Content.Load<SpriteFont>("Fonts/TinyFont");
			_text = Wrap("The game has stopped because of an error:\n\n" + _exception, GraphicsDevice.Viewport.Width - Margin * 2);
		}

		protected override void Update(GameTime gameTime)
		{
			if (Keyboard.GetState().IsKeyDown(Keys.Escape))
				Exit();
			base.Update(gameTime);
		}

		protected override void Draw(GameTime gameTime)
		{
			GraphicsDevice.Clear(Color.DarkBlue);
			_spriteBatch.Begin();
			_spriteBatch.DrawString(_font, _text, new Vector2(Margin, Margin), Color.White);
			_spriteBatch.End();
			base.Draw(gameTime);
		}

		/// <summary>
		/// Breaks the text into lines no wider than width, and swaps characters the font lacks
		/// for '?'.
		/// </summary>
		private string Wrap(string text, int width)
		{
			var lines = new List<string>();
			foreach (string rawLine in text.Replace("\r", "").Split('\n'))
			{
				var line = new StringBuilder();
				foreach (char ch in rawLine)
				{
					char c = _font.Characters.Contains(ch) ? ch : '?';
					if (line.Length > 0 && _font.MeasureString(line.ToString() + c).X > width)
					{
						lines.Add(line.ToString());
						line.Clear();
					}
					line.Append(c);
				}
				lines.Add(line.ToString());
			}
			return string.Join("\n", lines);
		}
	}
}
