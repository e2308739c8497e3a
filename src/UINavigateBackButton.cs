/// <summary>
/// Loads SceneManager.PreviousScene, or defaultBackScene when that is empty, or else the scene at
/// index 0 of Unity's loaded scenes; with useSceneLoader it loads through a loading scene,
/// sceneLoaderSceneName or "DefaultLoadingScene" when that is empty.
/// </summary>
public class UINavigateBackButton : UIAbstractNavigateButton {

	public bool useSceneLoader = false;
	public string defaultBackScene;

	public string sceneLoaderSceneName = string.Empty;

	public override void ChangeScene() {
		string backScene = SceneManager.PreviousScene;
		if (string.IsNullOrEmpty(backScene)) {
			backScene = defaultBackScene;
			if (string.IsNullOrEmpty(backScene)) {
				backScene = UnityEngine.SceneManagement.SceneManager.GetSceneAt(0).name;
			}
		}

		if (useSceneLoader) {
			if (string.IsNullOrEmpty(sceneLoaderSceneName)) {
				SceneManager.LoadLevelWithLoadingScene(backScene, true, "DefaultLoadingScene");
			} else {
				SceneManager.LoadLevelWithLoadingScene(backScene, true, sceneLoaderSceneName);
			}
		} else {
			SceneManager.GotoScene(backScene);
		}
	}
}
