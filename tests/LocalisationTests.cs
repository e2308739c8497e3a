/*
 * Drives LocalisationManager's locale load one step at a time and checks which callbacks fire, and
 * what gets saved, when the network, the server or the cancel flag interferes. It also checks that
 * every offered locale has its strings and legal pages on the server and bundled. Load is the
 * shared driver, and Saved looks for the downloaded file in the persistent data folder.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LocalisationTests : GameTest
{
	/// <summary>Runs the load as a coroutine would, one frame a step (cancel set after that many steps); returns the callbacks in order.</summary>
	static List<string> Load(string locale, bool download, int cancelAfter = -1)
	{
		var calls = new List<string>();
		IEnumerator load = LocalisationManager.LoadCurrentLocale("TitleScene", () => calls.Add("loaded"), () => calls.Add("started"), () => calls.Add("failed"), locale, download);
		// MoveNext runs the load up to its next yield, and a frame follows so anything it waits on
		// can move on. The step counter starts at 0, so the default cancelAfter of -1 never
		// matches and no cancel is requested.
		for (int step = 0; load.MoveNext(); step++)
		{
			if (step == cancelAfter)
				LocalisationManager.cancelRequested = true;
			Host.Frame();
		}
		return calls;
	}

	static bool Saved(string locale) => File.Exists(Path.Combine(Host.PersistentDataPath, locale + ".txt"));

	[Fact]
	public void DownloadFailsOfflineWhenTheServerIsMissingAndWithoutDownload()
	{
		Play.Reset();
		Host.Reachability = NetworkReachability.NotReachable;
		// Offline, a download reports its start and then fails; without download the load fails
		// without ever reporting a start.
		Assert.Equal(new[] { "started", "failed" }, Load("fr", true));
		Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Assert.Equal(new[] { "failed" }, Load("fr", false));
		string server = LocalisationManager.ServerUrl;
		LocalisationManager.ServerUrl = server + "/missing";
		Assert.Equal(new[] { "started", "failed" }, Load("fr", true));
		Assert.False(Saved("fr"));
		Assert.Null(LocalisationManager.DownloadProgress);
		LocalisationManager.ServerUrl = server;
		Assert.Equal(new[] { "started", "loaded" }, Load("fr", true));
		Assert.True(Saved("fr"));
	}

	[Fact]
	public void CancelEndsTheDownloadQuietly()
	{
		Play.Reset();
		// The flag is raised after the second step, so the load reports its start and then neither
		// loads nor fails. The asserts after it show the load clears the flag and the progress
		// itself.
		Assert.Equal(new[] { "started" }, Load("fr", true, 1));
		Assert.False(Saved("fr"));
		Assert.False(LocalisationManager.cancelRequested);
		Assert.Null(LocalisationManager.DownloadProgress);
		Assert.Equal(new[] { "started", "loaded" }, Load("fr", true));
	}

	[Fact]
	public void EveryOfferedLocaleIsServedWithTheEnglishKeysAndHasItsPagesOnTheServerAndBundled()
	{
		Play.Reset();
		string server = new System.Uri(LocalisationManager.ServerUrl).LocalPath;
		// Comment lines are skipped, and each key is the text before the first '='. The comparison
		// keeps order, so every locale must list the English keys in the same order.
		IEnumerable<string> Keys(string file) => File.ReadAllLines(file).Where(l => !l.StartsWith("#")).Select(l => l.Split('=')[0]);
		IEnumerable<string> english = Keys(Path.Combine(Host.ResourcesPath, "Localisation", "en.txt"));
		foreach (string locale in MenuScenes.Locales)
		{
			if (locale == "en")
				continue;
			Assert.Equal(english, Keys(Path.Combine(server, locale + ".txt")));
			foreach (string page in new[] { "_PP.html", "_EULA.html" })
			{
				// Page files use underscores where the locale code has hyphens; for example, a
				// locale "pt-BR" would need "pt_BR_PP.html".
				Assert.True(File.Exists(Path.Combine(server, locale.Replace("-", "_") + page)), locale + page);
				Assert.True(File.Exists(Path.Combine(Host.StreamingAssetsPath, locale.Replace("-", "_") + page)), locale + page);
			}
		}
		Assert.True(File.Exists(Path.Combine(Host.StreamingAssetsPath, "error.htm")));
	}
}
