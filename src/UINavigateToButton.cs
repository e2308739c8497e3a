/// <summary>
/// Loads navigateToScene directly, or with useSceneLoader through a loading scene named by
/// sceneLoaderSceneName, falling back to "DefaultLoadingScene" when that name is empty.
/// </summary>
public class UINavigateToButton : UIAbstractNavigateButton {

	public string navigateToScene;

	public bool useSceneLoader = false;

	public string sceneLoaderSceneName = string.Empty;

	public override void ChangeScene() {
		if (useSceneLoader) {
			if (string.IsNullOrEmpty(sceneLoaderSceneName)) {
				SceneManager.LoadLevelWithLoadingScene(navigateToScene, true, "DefaultLoadingScene");
			} else {
				SceneManager.LoadLevelWithLoadingScene(navigateToScene, true, sceneLoaderSceneName);
			}
		} else {
			SceneManager.GotoScene(navigateToScene);
		}
	}

}
