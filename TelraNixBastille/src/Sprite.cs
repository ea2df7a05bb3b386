using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TelraNix.Bastille.Graphics;

namespace TelraNix.Bastille
{
	/// <summary>
	/// Plays an Anim frame by frame and draws the current frame into a RenderGroup on its layer,
	/// with mirroring, colour, alpha, scale and rotation.
	/// </summary>
	public class Sprite
	{
		private Anim _animation;
		private int _frameIndex;
		private int _frameTimer;

		public Sprite(SpriteLayers layer, Anim animation)
			: this(layer, animation, false)
		{
		}

		public Sprite(SpriteLayers layer, Anim animation, bool mirrorHorizontally)
		{
			Layer = layer;
			MirrorHorizontally = mirrorHorizontally;
			DrawColor = Color.White;
			DrawAlpha = 1f;
			Scale = 1f;
			Rotator = new Rotator();
			Animation = animation;
		}

		/// <summary>
		/// Setting a different Anim starts it from its first frame; setting the same one again
		/// lets it play on.
		/// </summary>
		public Anim Animation
		{
			get { return _animation; }
			set
			{
				if (_animation == value)
					return;
				_animation = value;
				RestartAnimation();
			}
		}

		public SpriteLayers Layer { get; set; }
		public bool MirrorHorizontally { get; set; }
		public Color DrawColor { get; set; }
		public float DrawAlpha { get; set; }
		public float Scale { get; set; }
		public bool Invisible { get; set; }
		public Rotator Rotator { get; private set; }

		/// <summary>
		/// True once a ForwardOneshot animation has shown its last frame for its delay; a looping
		/// animation never completes.
		/// </summary>
		public bool IsAnimationComplete { get; private set; }

		public void RestartAnimation()
		{
			_frameIndex = _animation != null ? _animation.FirstFrame : 0;
			_frameTimer = 0;
			IsAnimationComplete = false;
		}

		/// <summary>
		/// Advances one frame of game time: the animation and the rotation.
		/// </summary>
		public void Update()
		{
			Rotator.Update();

			if (_animation == null || IsAnimationComplete || _animation.DefaultFrameDelay <= 0)
				return;

			_frameTimer++;
			if (_frameTimer < _animation.DefaultFrameDelay)
				return;

			_frameTimer = 0;
			if (_frameIndex + 1 < _animation.FrameCount)
			{
				_frameIndex++;
			}
			else if (_animation.Mode == AnimationModes.ForwardLoop)
			{
				_frameIndex = _animation.LoopStartFrame;
			}
			else
			{
				IsAnimationComplete = true;
			}
		}

		/// <summary>
		/// Draws the current frame centred on position plus the frame's offset.
		/// </summary>
		public void Draw(RenderGroup rg, PointPx position)
		{
			if (Invisible || _animation == null || _animation.FrameCount == 0)
				return;

			SingleFrame frame = _animation[_frameIndex];
			var source = frame.Source;
			var origin = new Vector2(source.Width / 2f, source.Height / 2f);
			var pos = new Vector2(position.X + frame.Offset.X, position.Y + frame.Offset.Y);
			rg.DrawSprite(frame.Texture, source, pos, DrawColor * DrawAlpha, Rotator.Radians, origin, Scale,
				MirrorHorizontally ? SpriteEffects.FlipHorizontally : SpriteEffects.None, Layer);
		}
	}
}
