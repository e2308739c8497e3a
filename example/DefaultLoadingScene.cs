/// <summary>DefaultLoadingScene: its LoadingSceneController loads SceneManager.LevelToLoad.</summary>
public static class DefaultLoadingScene
{
	public static void Make()
	{
		Build.UICamera(main: true);
		Build.Touch();
		Build.Add<LoadingSceneController>("LoadingSceneController");
	}
}
