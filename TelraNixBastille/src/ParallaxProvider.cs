namespace TelraNix.Bastille
{
	/// <summary>
	/// A camera position for parallax: each layer moves by the camera's offset times its own
	/// pan scale, so far layers (small scale) move less than near ones.
	/// </summary>
	class ParallaxProvider
	{
		/// <summary>
		/// How far the camera has panned, in pixels.
		/// </summary>
		public PointPx Offset { get; set; }

		public PointPx GetCurrentPos(float panScale)
		{
			return new PointPx((int)(Offset.X * panScale), (int)(Offset.Y * panScale));
		}
	}
}
