/// <summary>PupPadLoadingScene: the loading scene between the menus, with the locale loaded first when asked.</summary>
public static class PupPadLoadingScene
{
	public static void Make()
	{
		Build.UICamera(main: true);
		Build.Touch();
		Build.Add<LoadingSceneController>("LoadingSceneController");
	}
}
