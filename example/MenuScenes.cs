using System;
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
		// InitialisationScene: its controller asks for the permissions, then sets up and loads TitleScene.
		Menu("InitialisationScene", false, () => Build.Add<InitialisationSceneController>("InitialisationSceneController"));
		// The loading scenes: a LoadingSceneController loads SceneManager.LevelToLoad, with the locale first when asked.
		Menu("DefaultLoadingScene", false, LoadingScene);
		Menu("PupPadLoadingScene", false, LoadingScene);
		Menu("TitleScene", false, TitleScene.Make);
		Menu("LanguageSelectScene", true, LanguageSelectScene.Make);
		Menu("PrivacyScene", true, PrivacyScene.Make);
		Menu("ProfileSelectScene", true, ProfileSelectScene.Make);
		Menu("CreditsScene", true, CreditsScene.Make);
		// Not in the game: the example of the controls no scene places, started with --scene ControlsScene.
		Menu("ControlsScene", false, ControlsScene.Make);
	}

	/// <summary>Registers a menu scene: the main UI camera, the TouchController and (with music) the menu music, then what make adds.</summary>
	static void Menu(string name, bool music, Action make)
	{
		Build.Scene(name, delegate
		{
			Build.UICamera(main: true);
			Build.Touch();
			if (music)
			{
				Build.MenuMusic();
			}
			make();
		});
	}

	static void LoadingScene()
	{
		Build.Add<LoadingSceneController>("LoadingSceneController");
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
