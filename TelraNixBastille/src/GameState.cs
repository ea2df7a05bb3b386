using System;
using System.Collections.Generic;

namespace TelraNix.Bastille
{
	/// <summary>
	/// The progress of one run: play time, the rooms visited, secrets, sheep and deaths.
	/// </summary>
	class GameState
	{
		public readonly HashSet<int> RoomsVisited = new HashSet<int>();
		public readonly HashSet<int> SecretRoomsFound = new HashSet<int>();
		public readonly HashSet<int> SecretRoomsBeaten = new HashSet<int>();
		public readonly HashSet<int> SheepObtained = new HashSet<int>();

		public TimeSpan TotalTime { get; set; }
		public int TotalDeathCount { get; set; }
		public bool IsGameBeaten { get; set; }

		/// <summary>
		/// Hours, minutes and seconds, e.g. "0:07:05".
		/// </summary>
		public string TotalTimeString
		{
			get { return string.Format("{0}:{1:00}:{2:00}", (int)TotalTime.TotalHours, TotalTime.Minutes, TotalTime.Seconds); }
		}

		public int GetRoomsVisited()
		{
			return RoomsVisited.Count;
		}

		public int GetSecretRoomsFound()
		{
			return SecretRoomsFound.Count;
		}

		public int GetSecretRoomsBeaten()
		{
			return SecretRoomsBeaten.Count;
		}

		public int GetSheepObtainedCount()
		{
			return SheepObtained.Count;
		}
	}
}
