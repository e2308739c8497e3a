using UnityEngine;

/// <summary>
/// CreditsScene: NamesGenerator with the credits text and the title and name prefabs (UI Text), and a back
/// button to the previous scene.
/// </summary>
public static class CreditsScene
{
	public static void Make()
	{
		Build.Add<CreditsSceneController>("CreditsSceneController");
		NamesGenerator names = Build.Add<NamesGenerator>("NamesGenerator");
		names.namesAsset = Resources.Load<TextAsset>("Data/Credits");
		names.creditGO = Host.Prefab("CreditTitle");
		names.creditGO.AddComponent<UnityEngine.UI.Text>();
		names.nameGO = Host.Prefab("CreditName");
		names.nameGO.AddComponent<UnityEngine.UI.Text>();
		names.parentTo = Build.Object("Credits").transform;
		UINavigateBackButton back = Build.Button<UINavigateBackButton>("BackButton", null, new Vector3(-7, 4.2f, 0), 1.5f, 1);
		back.useSceneLoader = true;
		back.defaultBackScene = "TitleScene";
		Build.Back("scene_back", back.ChangeScene);
	}
}
