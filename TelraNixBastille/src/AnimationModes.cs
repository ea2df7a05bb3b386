namespace TelraNix.Bastille
{
	/// <summary>
	/// How a Sprite steps through an Anim's frames.
	/// </summary>
	public enum AnimationModes
	{
		/// <summary>
		/// After the last frame, play resumes at the Anim's LoopStartFrame.
		/// </summary>
		ForwardLoop,

		/// <summary>
		/// Plays once and holds the last frame; the sprite then reports the animation complete.
		/// </summary>
		ForwardOneshot,
	}
}
