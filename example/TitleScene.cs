using UnityEngine;

/// <summary>
/// TitleScene: play, language, parents, privacy and "more" buttons (hidden until the locale is loaded), the
/// parents overlay (close, credits) and the privacy overlay (close, EULA, privacy policy), the download modal.
/// </summary>
public static class TitleScene
{
	public static void Make()
	{
		TitleSceneController title = Build.Add<TitleSceneController>("TitleSceneController");

		UIPopupPanel modal = Build.Panel("DownloadModal", null, Vector3.zero, 8, 5, hideOnAwake: true);
		title.downloadModal = modal.gameObject;
		MenuScenes.DownloadModal(title, modal.transform);

		title.playButton = Build.Button("PlayButton", title.OnPlayButtonPressed, null, new Vector3(0, -2, 0), 3, 1.5f).gameObject;
		title.hideObjects = new[]
		{
			title.playButton,
			Build.Button("LanguageButton", title.OnLanguageButtonPressed, null, new Vector3(-6, -4, 0)).gameObject,
			Build.Button("ParentsButton", () => title.ShowParentsOverlay(true), null, new Vector3(6, 4, 0)).gameObject,
			Build.Button("PrivacyButton", () => title.ShowPrivacyOverlay(true), null, new Vector3(-6, 4, 0)).gameObject,
			Build.Button("MoreButton", title.OnMoreNickPressed, null, new Vector3(6, -4, 0)).gameObject
		};

		title.parentsOverlay = Build.UIObject("ParentsOverlay", null, new Vector3(0, 0, -2));
		Build.Button("ParentsCloseButton", () => title.ShowParentsOverlay(false), title.parentsOverlay.transform, new Vector3(3, 2, 0));
		UINavigateToButton credits = Build.Button<UINavigateToButton>("CreditsButton", title.parentsOverlay.transform, new Vector3(-3, 2, 0));
		credits.navigateToScene = "CreditsScene";
		credits.useSceneLoader = true;
		title.parentsOverlay.SetActive(false);

		title.privacyOverlay = Build.UIObject("PrivacyOverlay", null, new Vector3(0, 0, -2));
		title.closeButton = Build.Button("PrivacyCloseButton", () => title.ShowPrivacyOverlay(false), title.privacyOverlay.transform, new Vector3(3, 2, 0)).GetComponent<Collider2D>();
		title.closeButton.enabled = false;
		Build.Button("EulaButton", title.OpenEulaScene, title.privacyOverlay.transform, new Vector3(-3, 2, 0));
		Build.Button("PrivacyPolicyButton", title.OpenPrivacyScene, title.privacyOverlay.transform, new Vector3(0, 0.5f, 0));
		title.privacyOverlay.SetActive(false);

		// Pushed by the controller, registered by the scene: the back key closes the overlay.
		Build.Back("parents_back", () => title.ShowParentsOverlay(false));
		Build.Back("privacy_back", () => title.ShowPrivacyOverlay(false));
	}
}
