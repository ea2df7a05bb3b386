using System;

namespace TelraNix.Bastille
{
	/// <summary>
	/// The rotation of a Sprite, in turns: 0 faces up (no rotation), 0.25 right, 0.5 down and
	/// 0.75 left, growing clockwise. It can be set to a direction or spun every Update.
	/// </summary>
	public class Rotator
	{
		private float _percentRotation;

		/// <summary>
		/// Turns added per Update while auto-rotating; negative is counterclockwise.
		/// </summary>
		private float _spinPerFrame;

		/// <summary>
		/// The current angle as a fraction of a full turn, always in [0, 1).
		/// </summary>
		public float PercentRotation
		{
			get { return _percentRotation; }
		}

		public float Radians
		{
			get { return _percentRotation * MathF.PI * 2f; }
		}

		/// <summary>
		/// Stops any spin and points the sprite at the direction; None is no rotation.
		/// </summary>
		public void Set(Directions direction)
		{
			_spinPerFrame = 0;
			switch (direction)
			{
				case Directions.Right:
					_percentRotation = 0.25f;
					break;
				case Directions.Down:
					_percentRotation = 0.5f;
					break;
				case Directions.Left:
					_percentRotation = 0.75f;
					break;
				default:
					_percentRotation = 0f;
					break;
			}
		}

		/// <summary>
		/// Spins by degreesPerFrame each Update until Stop or Set.
		/// </summary>
		public void AutoRotate(RotationDirections direction, int degreesPerFrame)
		{
			_spinPerFrame = degreesPerFrame / 360f;
			if (direction == RotationDirections.Counterclockwise)
				_spinPerFrame = -_spinPerFrame;
			else if (direction != RotationDirections.Clockwise)
				_spinPerFrame = 0;
		}

		/// <summary>
		/// The older speed scale: each unit of speed is one full turn a second (6 degrees a frame
		/// at 60 frames a second).
		/// </summary>
		public void AutoRotate_OLD(RotationDirections direction, int speed)
		{
			AutoRotate(direction, speed * 6);
		}

		/// <summary>
		/// Stops spinning and keeps the current angle.
		/// </summary>
		public void Stop()
		{
			_spinPerFrame = 0;
		}

		public void Update()
		{
			if (_spinPerFrame == 0)
				return;

			_percentRotation += _spinPerFrame;
			_percentRotation -= MathF.Floor(_percentRotation);
		}
	}
}
