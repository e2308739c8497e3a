using System.Linq;
using UnityEngine;

/// <summary>
/// LanguageSelectScene: the language modal with one LanguageSelectButton per locale (3D colliders, which the
/// controller disables during a download), the download modal, and a back button.
/// </summary>
public static class LanguageSelectScene
{
	public static void Make()
	{
		LanguageSelectSceneController controller = Build.Add<LanguageSelectSceneController>("LanguageSelectSceneController");

		controller.languageModal = Build.Panel("LanguageModal", null, Vector3.zero, 14, 7);
		LanguageSelectButton[] buttons = MenuScenes.Locales.Select((locale, i) =>
		{
			LanguageSelectButton button = Build.Button3D<LanguageSelectButton>("Language_" + locale, controller.languageModal.transform, new Vector3(-5 + (i % 4) * 3.4f, 2 - (i / 4) * 2, -1), 3, 1.5f);
			button.buttonLanguage = locale;
			Build.Localised("Label", "language_" + locale, button.transform);
			return button;
		}).ToArray();
		controller.disableColliders = buttons.Select(b => (Collider)b.GetComponent<BoxCollider>()).ToArray();

		controller.downloadModal = Build.Panel("DownloadModal", null, Vector3.zero, 8, 5, hideOnAwake: true, deactivateOnHide: true);
		MenuScenes.DownloadModal(controller, controller.downloadModal.transform);

		Build.Button("BackButton", controller.OnBackButtonPressed, null, new Vector3(-7, 4.2f, -1), 1.5f, 1);
		Build.Back("BackButton", controller.OnBackButtonPressed);
	}
}
