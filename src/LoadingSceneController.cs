using System.Collections;
using UnityEngine;

/// <summary>
/// Controller of a loading scene: loads SceneManager.LevelToLoad, with the locale first when
/// SceneManager.LoadLocaleAssets is set, and shows the load on progressBar if the scene has one.
/// </summary>
public class LoadingSceneController : SceneController {

	public LoadingProgressBar progressBar;

	protected AsyncOperation loadOperation;

	public virtual void Start() {
		StartLoad();
	}

	protected void StartLoad() {
		StartCoroutine(LoadLevelAsync());
	}

	public virtual IEnumerator LoadLevelAsync() {
		if (SceneManager.LoadLocaleAssets) {
			yield return StartCoroutine(LocalisationManager.LoadCurrentLocale(SceneManager.LevelToLoad, null, null, null, SceneManager.LocaleToLoad, false));
		}
		loadOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(SceneManager.LevelToLoad);
		while (!loadOperation.isDone) {
			if (progressBar != null) {
				progressBar.percent = loadOperation.progress * 100;
			}
			yield return null;
		}
		OnLoadComplete();
	}

	/// <summary>
	/// Reached only if this scene outlives the switch to the loaded one.
	/// </summary>
	protected void OnLoadComplete() {
		if (progressBar != null) {
			progressBar.percent = 100;
		}
	}
}
