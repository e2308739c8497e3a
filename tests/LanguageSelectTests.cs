/*
 * Drives language select with Play scripts that switch the network, free disk space and app focus,
 * and checks the French download. It checks the progress and error texts, the fr.txt file in the
 * persistent data path, the override locale, the scene reached, and how many times the download
 * start line is printed.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LanguageSelectTests : GameTest
{
	/// <summary>
	/// A download that finishes leaves this file; its absence shows that no download completed.
	/// </summary>
	static string French => Path.Combine(Host.PersistentDataPath, "fr.txt");

	[Fact]
	public void TappingALanguageDownloadsItWithProgressThenShowsTheTitle()
	{
		Play.Start("wait 2", "tap LanguageButton", "wait 2", "tap Language_fr");
		Assert.NotNull(GameObject.Find("ProgressBar"));
		Assert.Equal("Downloading Français...", Play.Text("DownloadText"));
		Play.Run("wait 2");
		Assert.True(File.Exists(French));
		Assert.Equal("fr", LocalisationManager.OverrideLocale);
		Assert.Equal("TitleScene", Host.ActiveScene);
		Assert.Contains("OnEnter_fr", Host.AudioPlayed);
	}

	[Fact]
	public void LowDiskSpaceGivesTheAlertAndNoDownload()
	{
		// Too little free space stops the tap before any download starts: an alert is shown
		// instead, and no file is written.
		var lines = Play.Start("wait 2", "tap LanguageButton", "wait 2", "free-disk 1000", "tap Language_fr", "wait 1");
		Assert.Contains(lines, l => l.StartsWith("[device] alert \"Not Enough Space\""));
		Assert.DoesNotContain("Locale download started", lines);
		Assert.False(File.Exists(French));
		Assert.Equal("LanguageSelectScene", Host.ActiveScene);
	}

	[Fact]
	public void OfflineShowsNoConnectionThenRetriesOnThePollOrOnFocus()
	{
		Play.Start("wait 2", "tap LanguageButton", "wait 2", "offline", "tap Language_fr", "wait 1");
		Assert.NotNull(GameObject.Find("ErrorImage"));
		Assert.Equal("No internet connection. Please connect to download Français.", Play.Text("DownloadText"));
		// Being online again is not noticed at once: a second later there is still no file, and
		// only the poll during the next 2.5 seconds retries and reaches the title.
		Play.Run("online", "wait 1");
		Assert.False(File.Exists(French));
		Play.Run("wait 2.5");
		Assert.Equal("TitleScene", Host.ActiveScene);
		Assert.Equal("fr", LocalisationManager.OverrideLocale);

		// Pausing and resuming the app retries at once, so the file is there half a second later.
		Play.Start("wait 2", "tap LanguageButton", "wait 2", "offline", "tap Language_fr", "online", "app-pause", "app-resume", "wait 0.5");
		Assert.True(File.Exists(French));
		Assert.Equal("fr", LocalisationManager.OverrideLocale);

		// Back in the app just before the poll: the poll finds the retry running and starts no second download.
		var lines = Play.Start("wait 2", "tap LanguageButton", "wait 2", "offline", "tap Language_fr", "wait 2.8", "online", "app-pause", "app-resume", "wait 1");
		Assert.Equal(2, lines.FindAll(l => l == "Locale download started").Count);
	}

	[Fact]
	public void BackCancelsADownloadElseReturnsToTheTitle()
	{
		// Back during a download cancels it, closes the modal and shows the language list again.
		var lines = Play.Start("wait 2", "tap LanguageButton", "wait 2", "tap Language_fr", "back", "wait 2");
		Assert.False(File.Exists(French));
		Assert.Null(GameObject.Find("DownloadModal"));
		Assert.NotNull(GameObject.Find("Language_fr"));
		Assert.Equal("LanguageSelectScene", Host.ActiveScene);
		// Each of the two taps prints one start, and the offline attempt cancelled by back is not
		// retried when the network returns.
		Play.Run("offline", "tap Language_fr", "back", "online", "wait 4");
		Assert.Equal(2, lines.FindAll(l => l == "Locale download started").Count);
		Assert.False(File.Exists(French));
		Assert.Equal("LanguageSelectScene", Host.ActiveScene);
		Play.Run("back", "wait 2");
		Assert.Equal("TitleScene", Host.ActiveScene);

		// Opened from another scene, back returns there.
		Play.Run("tap PlayButton", "wait 2");
		SceneManager.LoadLevel("LanguageSelectScene", true);
		Play.Run("wait 2", "back", "wait 2");
		Assert.Equal("ProfileSelectScene", Host.ActiveScene);
	}
}
