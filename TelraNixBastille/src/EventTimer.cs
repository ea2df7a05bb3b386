namespace TelraNix.Bastille
{
	/// <summary>
	/// Counts down a number of frames once Started, and fires once: the Tick that ends the count
	/// returns true, every other Tick false. A length of 0 fires on the first Tick.
	/// </summary>
	class EventTimer
	{
		private readonly int _length;
		private int _remaining;
		private bool _running;

		public EventTimer(int frames)
		{
			_length = frames;
		}

		public void Start()
		{
			_remaining = _length;
			_running = true;
		}

		public bool Tick()
		{
			if (!_running)
				return false;

			if (_remaining > 0)
				_remaining--;
			if (_remaining > 0)
				return false;

			_running = false;
			return true;
		}
	}
}
