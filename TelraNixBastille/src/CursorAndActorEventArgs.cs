using System;
using TelraNix.Bastille.Actors;

namespace TelraNix.Bastille
{
	/// <summary>
	/// Provides data for events involving cursors
	/// </summary>
	public class CursorEventArgs
	{
		/// <summary>
		/// The direction in which the CursorFocus moved to trigger 
		/// this event
		/// </summary>
		public readonly Directions MoveDirection;

		/// <summary>
		/// True if the cursor moved by the cursor being programmatically
		/// placed
		/// </summary>
		public readonly bool Warped;

		/// <summary>
		/// Creates a cursor event args
		/// </summary>
		/// <param name="moveDirection">
		/// The direction (if any) that the cursor moved
		/// </param>
		/// <param name="warped">
		/// True if the cursor was moved by being programmatically set
		/// to a value, false if it moved in a direction
		/// </param>
		public CursorEventArgs(Directions moveDirection, bool warped)
		{
			// Both fields are readonly, so every handler sees the same direction and warp flag.
			MoveDirection = moveDirection;
			Warped = warped;
		}
	}

	/// <summary>
	/// Provides data for actor-related events
	/// </summary>
	public class ActorEventArgs : EventArgs
	{
		/// <summary>
		/// The actor involved in the event
		/// </summary>
		public readonly Actor Actor;

		/// <summary>
		/// Creates actor event args
		/// </summary>
		/// <param name="actor">The actor involved in the event</param>
		public ActorEventArgs(Actor actor)
		{
			// Stored as given, with no checks, so handlers get exactly the actor the raiser
			// passed.
			Actor = actor;
		}
	}
}
