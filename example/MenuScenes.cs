using UnityEngine;

/// <summary>
/// The menu scenes' builders and what they share: the locales the language buttons and page updaters cover,
/// and the download modal of TitleScene and LanguageSelectScene.
/// </summary>
public static class MenuScenes
{
	/// <summary>The locale codes LocalisationManager gives the device languages.</summary>
	public static readonly string[] Locales = { "en", "pt-BR", "nl", "fr", "de", "it", "es", "es-419", "no", "pl", "sv", "ru" };

	public static void Register()
	{
		// One clip asset, so a second PersistentMenuMusic sees the same clip and yields.
		Host.RegisterAsset(Build.MenuMusicPath, Resources.Load<AudioClip>(Build.MenuMusicPath));
		Build.Scene("InitialisationScene", InitialisationScene.Make);
		Build.Scene("DefaultLoadingScene", DefaultLoadingScene.Make);
		Build.Scene("PupPadLoadingScene", PupPadLoadingScene.Make);
		Build.Scene("TitleScene", TitleScene.Make);
		Build.Scene("LanguageSelectScene", LanguageSelectScene.Make);
		Build.Scene("PrivacyScene", PrivacyScene.Make);
		Build.Scene("ProfileSelectScene", ProfileSelectScene.Make);
		Build.Scene("CreditsScene", CreditsScene.Make);
	}

	/// <summary>
	/// The download modal's content: a bar frame (activated when a download starts) holding the
	/// LanguageDownloadBar and its fill, the "Downloading {0}..." text and the hidden error image.
	/// </summary>
	public static void DownloadModal(LocaleDownloaderSceneController controller, Transform modal)
	{
		controller.downloadText = Build.Text("DownloadText", string.Empty, modal, new Vector3(0, 1, -1)).gameObject.AddComponent<ReplaceTextMesh>();
		controller.downloadText.stringId = "download_locale_text";
		GameObject frame = Build.Inactive(Build.Object("ProgressBarFrame", modal, new Vector3(0, -1, -1)));
		controller.progressBar = Build.Add<LanguageDownloadBar>("ProgressBar", frame.transform);
		GameObject fill = Build.Object("ProgressFill", controller.progressBar.transform);
		fill.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/ProgressFill");
		controller.progressBar.progressFillObject = fill;
		controller.errorImage = Build.Inactive(Build.Object("ErrorImage", modal, new Vector3(0, -1, -1)));
	}
}
