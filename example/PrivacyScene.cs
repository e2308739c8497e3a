using UnityEngine;

/// <summary>
/// PrivacyScene: the localised title, the web view's bounds and factory, one PageUpdater per page the
/// controller may ask for (pp.htm, eula.htm, and each locale's _PP.html and _EULA.html), and a close button.
/// </summary>
public static class PrivacyScene
{
	public static void Make()
	{
		PrivacySceneController privacy = Build.Add<PrivacySceneController>("PrivacySceneController");
		privacy.title = Build.Localised("Title", "privacy_title", null, new Vector3(0, 4.3f, 0));
		privacy.webViewBounds = Build.Add<BoxCollider>("WebViewBounds", null, new Vector3(0, -0.5f, 1));
		privacy.webViewBounds.size = new Vector3(14, 8, 0.1f);
		privacy.webViewFactory = Build.Add<LanvaZa.WebViewFactory>("WebViewFactory");
		foreach (string locale in MenuScenes.Locales)
		{
			string prefix = locale.Replace("-", "_");
			foreach (string page in locale == "en" ? new[] { "pp.htm", "eula.htm" } : new[] { prefix + "_PP.html", prefix + "_EULA.html" })
			{
				Build.Add<PageUpdater>("PageUpdater " + page).pageName = page;
			}
		}
		Build.Button("CloseButton", privacy.CloseWebView, null, new Vector3(7, 4.3f, 0), 1.5f, 1);
		Build.Back("scene_back", privacy.CloseWebView);
	}
}
