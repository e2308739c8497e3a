/// <summary>InitialisationScene: its controller asks for the permissions, then sets up and loads TitleScene.</summary>
public static class InitialisationScene
{
	public static void Make()
	{
		Build.UICamera(main: true);
		Build.Touch();
		Build.Add<InitialisationSceneController>("InitialisationSceneController");
	}
}
