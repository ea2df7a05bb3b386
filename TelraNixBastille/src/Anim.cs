using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TelraNix.Bastille
{
	/// <summary>
	/// A sequence of frames cut from a tile sheet, with the delay between frames and how it
	/// plays. An Anim holds no play state, so one Anim may be shared by many Sprites.
	/// </summary>
	public class Anim
	{
		private readonly Graphics.SingleFrame[] Frames;

		public Anim(Graphics.SingleFrame[] frames, int defaultFrameDelay, AnimationModes mode)
			: this(frames, defaultFrameDelay, mode, 0, 0)
		{
		}

		public Anim(Graphics.SingleFrame[] frames, int defaultFrameDelay, AnimationModes mode, int firstFrame, int loopStartFrame)
		{
			Frames = frames;
			DefaultFrameDelay = defaultFrameDelay;
			Mode = mode;
			FirstFrame = firstFrame;
			LoopStartFrame = loopStartFrame;
		}

		/// <summary>
		/// A single frame taken from area.
		/// </summary>
		public Anim(Texture2D texture, Rectangle area, PointPx offset)
			: this(new[] { new Graphics.SingleFrame(texture, area, offset) }, 0, AnimationModes.ForwardLoop)
		{
		}

		/// <summary>
		/// A single frame at cell (x, y) of a sheet cut into width x height cells.
		/// </summary>
		public Anim(int x, int y, int width, int height, Texture2D texture, PointPx offset)
			: this(x, y, width, height, texture, offset, 0)
		{
		}

		public Anim(int x, int y, int width, int height, Texture2D texture, PointPx offset, int defaultFrameDelay)
			: this(new[] { new Graphics.SingleFrame(texture, new Rectangle(x * width, y * height, width, height), offset) }, defaultFrameDelay, AnimationModes.ForwardLoop)
		{
		}

		public int FrameCount
		{
			get { return Frames.Length; }
		}

		public Graphics.SingleFrame this[int index]
		{
			get { return Frames[index]; }
		}

		/// <summary>
		/// Frames each frame is shown for; 0 holds the first frame shown.
		/// </summary>
		public int DefaultFrameDelay { get; private set; }

		public AnimationModes Mode { get; private set; }

		/// <summary>
		/// The frame a (re)started animation shows first.
		/// </summary>
		public int FirstFrame { get; private set; }

		/// <summary>
		/// The frame a ForwardLoop animation returns to after its last frame.
		/// </summary>
		public int LoopStartFrame { get; private set; }

		/// <summary>
		/// Height of the first frame.
		/// </summary>
		public int HeightPx
		{
			get { return Frames[0].Source.Height; }
		}

		/// <summary>
		/// Frames one pass through every frame takes: 4 frames at delay 6 take 24.
		/// </summary>
		public int AnimationTimeInFrames
		{
			get { return FrameCount * DefaultFrameDelay; }
		}
	}
}
