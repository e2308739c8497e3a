/*
 * Opens the EULA and privacy policy screens from scripted taps and checks which page the webview
 * loads. The first choice is the server's copy saved to persistent data, with the locale picking
 * the title and the file. If that fails, the bundled streaming-assets copy is used, and failing
 * that, the app's error page. Served and Saved give the expected content and the expected saved
 * path. Each test compares them and looks for the webview's load line in the run's output.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PrivacyTests : GameTest
{
	/// <summary>
	/// ServerUrl is parsed as a URI and its LocalPath used as a folder, so the expected page is
	/// read straight from disk.
	/// </summary>
	static string Served(string page) => File.ReadAllText(Path.Combine(new Uri(PageUpdater.ServerUrl).LocalPath, page));

	static string Saved(string page) => Path.Combine(Host.PersistentDataPath, page);

	[Fact]
	public void EnglishEulaComesFromTheServerAndCloseReturnsToTheTitle()
	{
		// The returned list keeps taking output from later Play.Run calls, which is how the
		// destroy line logged after closing is found.
		var lines = Play.Start("wait 2", "tap PrivacyButton", "tap EulaButton", "wait 2");
		Assert.Equal("PrivacyScene", Host.ActiveScene);
		Assert.Equal("End User Licence Agreement", Play.Text("Title"));
		Assert.Equal(Served("eula.htm"), File.ReadAllText(Saved("eula.htm")));
		Assert.Contains("[webview] load file://" + Saved("eula.htm"), lines);
		Play.Run("tap CloseButton", "wait 2");
		Assert.Equal("TitleScene", Host.ActiveScene);
		Assert.Contains("[webview] destroy", lines);
	}

	[Fact]
	public void LocalePicksTheTitleAndPageAndBackReturnsToTheProfiles()
	{
		var lines = Play.Start("locale fr_FR", "wait 2", "tap PlayButton", "wait 2", "tap PrivacyButton", "tap PrivacyPolicyButton", "wait 2");
		Assert.Equal("Politique de confidentialité", Play.Text("Title"));
		Assert.Equal(Served("fr_PP.html"), File.ReadAllText(Saved("fr_PP.html")));
		Assert.Contains("[webview] load file://" + Saved("fr_PP.html"), lines);
		Play.Run("back", "wait 2");
		Assert.Equal("ProfileSelectScene", Host.ActiveScene);
	}

	[Fact]
	public void ServerFailureShowsTheBundledPageElseTheErrorPage()
	{
		var lines = Play.Start("locale de_DE", "wait 2", "offline", "tap PrivacyButton", "tap EulaButton", "wait 2");
		Assert.Equal("Endbenutzer-Lizenzvertrag", Play.Text("Title"));
		Assert.Equal(File.ReadAllText(Path.Combine(Host.StreamingAssetsPath, "de_EULA.html")), File.ReadAllText(Saved("de_EULA.html")));
		Assert.Contains("[webview] load file://" + Saved("de_EULA.html"), lines);
		// No bundled copy either: the error page of the app's assets.
		lines = Play.Start("wait 2", "offline", "tap PrivacyButton");
		Host.StreamingAssetsPath = Path.Combine(Host.PersistentDataPath, "missing");
		Play.Run("tap PrivacyPolicyButton", "wait 2");
		Assert.Contains("[webview] load file://android_asset/error.htm", lines);
	}
}
