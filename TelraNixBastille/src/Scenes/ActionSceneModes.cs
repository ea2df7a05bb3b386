namespace TelraNix.Bastille.Scenes
{
	/// <summary>
	/// Where a game in the action scene was started from, and so where leaving it goes back to.
	/// </summary>
	enum ActionSceneModes
	{
		SingleRoomFromCustomRooms,
		SingleRoomFromEditor
	}
}
