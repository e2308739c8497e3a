/// <summary>
/// The game's scene loader (not UnityEngine.SceneManagement.SceneManager). A load goes straight to
/// the scene or through a loading scene, whose LoadingSceneController then loads LevelToLoad. Every
/// load clears the device back-button state.
/// </summary>
public static class SceneManager {

	/// <summary>
	/// The scene that was active when the current scene was asked for; a loading scene in between
	/// does not count, as it loads its target directly.
	/// </summary>
	public static string PreviousScene { get; private set; }
	public static string LevelToLoad { get; private set; }
	public static bool LoadLocaleAssets { get; private set; }
	/// <summary>
	/// The locale the loading scene loads when LoadLocaleAssets is set; null is the current one.
	/// </summary>
	public static string LocaleToLoad { get; private set; }
	public static bool isCurrentSceneLocalised;

	public static void LoadLevel(string sceneName, bool useLoadingScene) {
		if (useLoadingScene) {
			LoadLevelWithLoadingScene(sceneName, true, "DefaultLoadingScene");
		} else {
			GotoScene(sceneName);
		}
	}

	public static void LoadLevelWithLoadingScene(string sceneName, bool loadLocaleAssets, string loadingScene) {
		Load(sceneName, loadLocaleAssets, null, loadingScene);
	}

	public static void LoadSceneWithLocale(string sceneName, string locale, string loadingScene) {
		Load(sceneName, true, locale, loadingScene);
	}

	public static void GotoScene(string sceneName) {
		Load(sceneName, false, null, sceneName);
	}

	private static void Load(string sceneName, bool loadLocaleAssets, string locale, string sceneToOpen) {
		PreviousScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		LevelToLoad = sceneName;
		LoadLocaleAssets = loadLocaleAssets;
		LocaleToLoad = locale;
		DeviceBackButtonManager.Clear();
		UnityEngine.SceneManagement.SceneManager.LoadScene(sceneToOpen);
	}
}
