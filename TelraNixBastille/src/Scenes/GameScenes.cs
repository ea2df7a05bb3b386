namespace TelraNix.Bastille.Scenes
{
	/// <summary>
	/// The scenes SceneManager can enter.
	/// </summary>
	enum GameScenes
	{
		SplashScreen,
		Action,
		Editor,
		FinalShot
	}
}
