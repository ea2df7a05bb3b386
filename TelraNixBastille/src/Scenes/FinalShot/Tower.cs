/*
 * Animates a tower collapsing during the final shot. Reset builds one falling piece per static
 * template and gives each a staggered start delay, and BeginFall starts the dust, switches on the
 * looping quake sound and tells every piece to fall. Update advances the pieces, marks the tower
 * crumbled once none is still falling, and keeps the sound on while more than one piece is.
 * Pieces, foundation and dust are all placed from the same parallax position scaled by PanScale.
 * The constructor calls Reset, so Pieces exists before the first Update or DrawMe.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TelraNix.Bastille.UI;
using TelraNix.Bastille.Graphics;
using TelraNix.Bastille.Audio;

namespace TelraNix.Bastille.Scenes.FinalShot
{
	class Tower : Control, ILoopingSoundEmitter
	{
		private TowerPiece[] Pieces;
		private Sprite FoundationSprite;

		/// <summary>
		/// Added to the parallax position before drawing pieces and the foundation, shifting the
		/// whole tower up by the letterbox height.
		/// </summary>
		private readonly PointPx FinalPos = new PointPx(-2, -Letterboxing.Height);
		private readonly ParallaxProvider Parallax;
		private readonly Dust MyDust;
		private readonly Random RNG = new Random();
		/// <summary>
		/// Passed to Parallax.GetCurrentPos in both Update and DrawMe, so the dust and the tower
		/// scroll by the same factor.
		/// </summary>
		public float PanScale;

		public Tower(ParallaxProvider parallax)
		{
			Parallax = parallax;
			MyDust = new Dust();
			AddChildControl(MyDust);
			FoundationSprite = new Sprite(SpriteLayers.EnvironmentBehindGears,
				FoundationAnim,
				false);

			Reset();
		}

		public void Reset()
		{
			MyDust.Reset();
			// Builds fresh TowerPiece objects on every reset, so a replay never starts from pieces
			// that have already fallen.
			Pieces = PieceTemplates.Select(tpt => new TowerPiece(tpt)).ToArray();

			// The delay accumulates. Piece 0 waits 0, piece 1 waits 90, piece 2 waits 90+30=120,
			// piece 3 waits 170, and so on. Only as many PieceDelays entries are read as there are
			// pieces.
			int delay = 0;
			for (int x = 0; x < Pieces.Length; x++)
			{
				Pieces[x].SetFallDelay(delay);
				delay += PieceDelays[x];
			}
		}

		public void BeginFall()
		{
			MyDust.Start();
			// Registers this tower with the sound player, which can then read EmitterSound and
			// IsMakingSound from it.
			AudioManager.SoundPlayer.RegisterLoopingSoundEmitter(this);
			EmitterSound = AudioManager.GetSoundEffect(SoundEffects.Quake_LP);
			// Cleared here because Update only ever sets it to true, so a fall after Reset starts
			// out uncrumbled again.
			IsCompletelyCrumbled = false;
			foreach (TowerPiece p in Pieces)
			{
				p.Fall();
			}
		}

		public override void Update(GameTime gameTime)
		{
			int notDone = 0;
			foreach (TowerPiece p in Pieces)
			{
				p.Update(gameTime);
				if (!p.DoneFalling)
				{
					notDone++;
				}
			}

			if (notDone == 0)
			{
				IsCompletelyCrumbled = true;
			}
			// Counts two or more unfinished pieces, so the quake loop goes quiet while the last
			// piece is still landing.
			IsMakingSound = notDone > 1;

			MyDust.DrawPos = Parallax.GetCurrentPos(PanScale);
			base.Update(gameTime);
		}

		protected override void DrawMe(RenderGroup rg)
		{
			// One base position shared by all pieces and the foundation, so they stay aligned as
			// the view pans.
			PointPx pos = Parallax.GetCurrentPos(PanScale) + FinalPos;
			foreach (TowerPiece tp in Pieces)
			{
				tp.Draw(RNG, rg, pos);
			}

			FoundationSprite.Draw(rg, FoundationPos + pos);
			base.DrawMe(rg);
		}

		public bool IsCompletelyCrumbled
		{
			get;
			private set;
		}

		public bool IsMakingSound
		{
			get;
			private set;
		}

		public Audio.Sfx EmitterSound
		{
			get;
			private set;
		}

		#region Static Members

		/// <summary>
		/// Each template supplies a source rectangle in the FinalShot tileset, a position relative
		/// to the tower's base point and a DrawOrder that is handed to its TowerPiece.
		/// </summary>
		private static readonly TowerPieceTemplate[] PieceTemplates = new[]
		{
			new TowerPieceTemplate()
			{
				Anim = AnimFactory.CreateTopLeftOffset(TileSets.FinalShot, new Rectangle(1728, 1408, 192, 448)),
				Position = new PointPx(636, 82),
				DrawOrder = 3
			},
			new TowerPieceTemplate()
			{
				Anim = AnimFactory.CreateTopLeftOffset(TileSets.FinalShot, new Rectangle(1920, 1088, 128, 384)),
				Position = new PointPx(551, 200),
				DrawOrder = 4
			},
			new TowerPieceTemplate()
			{
				Anim = AnimFactory.CreateTopLeftOffset(TileSets.FinalShot, new Rectangle(1728, 1088, 192, 320)),
				Position = new PointPx(835, 364),
				DrawOrder = 2
			},
			new TowerPieceTemplate()
			{
				Anim = AnimFactory.CreateTopLeftOffset(TileSets.FinalShot, new Rectangle(384, 64, 256, 256)),
				Position = new PointPx(749, 425),
				DrawOrder = 1
			},
			new TowerPieceTemplate()
			{
				Anim = AnimFactory.CreateTopLeftOffset(TileSets.FinalShot, new Rectangle(192, 0, 192, 256)),
				Position = new PointPx(702, 391),
				DrawOrder = 1
			},
			new TowerPieceTemplate()
			{
				Anim = AnimFactory.CreateTopLeftOffset(TileSets.FinalShot, new Rectangle(0, 320, 320, 128)),
				Position = new PointPx(496, 467),
				DrawOrder = 0
			},
			new TowerPieceTemplate()
			{
				Anim = AnimFactory.CreateTopLeftOffset(TileSets.FinalShot, new Rectangle(0, 128, 192, 192)),
				Position = new PointPx(441, 523),
				DrawOrder = 0
			},
			new TowerPieceTemplate()
			{
				Anim = AnimFactory.CreateTopLeftOffset(TileSets.FinalShot, new Rectangle(0, 0, 192, 128)),
				Position = new PointPx(887, 560),
				DrawOrder = 0
			},
		};

		private static readonly PointPx FoundationPos = new PointPx(341, 492);
		private static readonly Anim FoundationAnim = AnimFactory.CreateTopLeftOffset(TileSets.FinalShot,
				new Rectangle(0, 607, 782, 469));
		private static readonly Color[] TempColors = new[]
		{
			Color.Red,
			Color.Yellow,
			Color.Green,
			Color.Blue,
			Color.Orange,
			Color.Purple,
			Color.Chartreuse,
			Color.Cyan,
			Color.DarkGray,
			Color.White
		};

		/// <summary>
		/// Entry x is the gap between the start of piece x and the start of piece x+1.
		/// </summary>
		private static readonly int[] PieceDelays = new[] { 90, 30, 50, 120, 20, 30, 20, 50, 10, 30 };

		#endregion

		/// <summary>
		/// Fog sprite that appears at full opacity when Start is called and then fades out over its
		/// 400-tick timer.
		/// </summary>
		private class Dust : Control
		{
			public PointPx DrawPos;

			public void Reset()
			{
				// Alpha 0 keeps the dust invisible between Reset and Start.
				sprite.Animation = Fog.BigAnim;
				sprite.Scale = 1.2f;
				Timer.Clear();
				sprite.DrawAlpha = 0f;
			}

			public void Start()
			{
				Timer.Start();
			}

			public override void Update(GameTime gameTime)
			{
				// Reset clears the timer, so nothing ticks until Start runs. Alpha falls as the
				// timer runs, so at 25% it is 0.75 and at 100% it is 0.
				if (Timer.IsNonZero)
				{
					Timer.Tick();
					sprite.DrawAlpha = 1f - Timer.Percent;
				}
				base.Update(gameTime);
			}

			protected override void DrawMe(RenderGroup rg)
			{
				// Drawn relative to the parallax position set by Tower.Update, plus the fixed
				// (330, 420) offset.
				sprite.Draw(rg, DrawPos + Offset);
				sprite.Draw(rg, DrawPos + Offset);
				base.DrawMe(rg);
			}

			private static readonly PointPx Offset = new PointPx(330, 420);
			private Sprite sprite = new Sprite(SpriteLayers.EnvironmentBackgroundAboveRails, null, false);
			private readonly Timer Timer = new Timer(400);
		}
	}
}
