using UnityEngine;

/// <summary>
/// Base of every scene's controller: finds the scene's TouchController, pauses through
/// Time.timeScale (also while the app is paused), and hands the device back key to
/// DeviceBackButtonManager.
/// </summary>
public class SceneController : MonoBehaviour {

	protected TouchController touchController;
	/// <summary>
	/// On app resume, unpause unless the player had paused before the app was paused.
	/// </summary>
	protected bool unpauseOnAppResume = true;
	/// <summary>
	/// On app resume, unpause even if the player had paused.
	/// </summary>
	protected bool forceUnpauseOnAppResume;

	private bool paused;
	private bool pausedBeforeAppPause;

	public bool InteractionEnabled {
		set {
			touchController.touchEnabled = value;
		}
	}

	public virtual void Awake() {
		touchController = FindObjectOfType<TouchController>();
	}

	public virtual void Pause() {
		paused = true;
		Time.timeScale = 0;
	}

	public virtual void Unpause() {
		paused = false;
		Time.timeScale = 1;
	}

	public virtual void OnApplicationPause(bool appPaused) {
		if (appPaused) {
			pausedBeforeAppPause = paused;
			if (!paused) {
				Pause();
			}
		} else if (paused && (forceUnpauseOnAppResume || (unpauseOnAppResume && !pausedBeforeAppPause))) {
			Unpause();
		}
	}

	public virtual void OnApplicationFocus(bool hasFocus) {
	}

	protected void LateUpdate() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			DeviceBackButtonManager.ExecuteBackButton();
		}
	}
}
