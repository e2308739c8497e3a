/*
 * Drives the title scene with scripted commands and checks the host's active scene, the audio ids
 * it played, the files it saved, the objects present and the logged lines. Play.Start begins a
 * script and Play.Run carries on from where it stopped. The tests cover the idle prompt timing,
 * downloading a non-English locale, the scene buttons, overlays that pause the prompt, the
 * network-gated billboard and the quit confirmation.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
	[Fact]
	public void EnglishDeviceGreetsThenPromptsWhenIdle()
	{
		Play.Start("wait 2");
		Assert.Equal("TitleScene", Host.ActiveScene);
		// Only ids ending in _en are compared, so the greeting must come before the first prompt,
		// in that order.
		Assert.Equal(new[] { "OnEnter_en", "PressPlay_en" }, Host.AudioPlayed.Where(id => id.EndsWith("_en")));
		// An English device downloads nothing, so no locale .txt file is saved.
		Assert.Empty(Directory.GetFiles(Host.PersistentDataPath, "*.txt"));
		Assert.NotNull(GameObject.Find("PlayButton"));
		// At 9 seconds in, the prompt has still played only once. By 13 seconds it has repeated.
		Play.Run("wait 7");
		Assert.Single(Host.AudioPlayed, "PressPlay_en");
		Play.Run("wait 4");
		Assert.Equal(2, Host.AudioPlayed.Count(id => id == "PressPlay_en"));
	}

	[Fact]
	public void OtherDeviceLanguageDownloadsTheLocaleFirst()
	{
		// At 0.05 seconds the French download is still pending, so the play button has not
		// appeared yet.
		Play.Start("locale fr_FR", "wait 0.05");
		Assert.Null(GameObject.Find("PlayButton"));
		Play.Run("wait 2");
		Assert.True(File.Exists(Path.Combine(Host.PersistentDataPath, "fr.txt")));
		// The fr_FR device locale is reduced to the code fr, which is used for both the file name
		// and the override.
		Assert.Equal("fr", LocalisationManager.OverrideLocale);
		Assert.Contains("OnEnter_fr", Host.AudioPlayed);
		Assert.NotNull(GameObject.Find("PlayButton"));
	}

	[Fact]
	public void PlayAndLanguageButtonsOpenTheirScenes()
	{
		var lines = Play.Start("wait 2", "tap PlayButton", "wait 2");
		Assert.Equal("ProfileSelectScene", Host.ActiveScene);
		Assert.Contains("PlayButtonVO_en", Host.AudioPlayed);
		// The lines returned by Start include a scene log, which shows that the loading scene
		// comes before profile select.
		Assert.Contains("[scene] PupPadLoadingScene", lines);
		Play.Start("wait 2", "tap LanguageButton", "wait 2");
		Assert.Equal("LanguageSelectScene", Host.ActiveScene);
	}

	[Fact]
	public void OverlaysPauseTheIdlePromptAndCloseOnBack()
	{
		// Twelve seconds with the overlay open adds no second prompt. Eleven seconds after back
		// adds one.
		Play.Start("wait 2", "tap ParentsButton", "wait 12");
		Assert.NotNull(GameObject.Find("ParentsOverlay"));
		Assert.Single(Host.AudioPlayed, "PressPlay_en");
		Play.Run("back", "wait 11");
		Assert.Null(GameObject.Find("ParentsOverlay"));
		Assert.Equal(2, Host.AudioPlayed.Count(id => id == "PressPlay_en"));
		Play.Run("tap PrivacyButton");
		Assert.NotNull(GameObject.Find("PrivacyOverlay"));
		Play.Run("back");
		Assert.Null(GameObject.Find("PrivacyOverlay"));
	}

	[Fact]
	public void MoreButtonNeedsTheNetworkThenShowsTheBillboardAndBlocksInput()
	{
		var lines = Play.Start("wait 2", "offline", "tap MoreButton");
		Assert.Contains(lines, l => l.StartsWith("[device] alert \"Internet Connection Required\""));
		Assert.DoesNotContain("[upsight] milestone more_nick_click", lines);
		// While the billboard is open it takes the ParentsButton tap, so no overlay opens.
		Play.Run("online", "tap MoreButton", "tap ParentsButton");
		// The list returned by Start keeps collecting output from later Run calls.
		Assert.Contains("[upsight] milestone more_nick_click", lines);
		Assert.Contains("[upsight] billboard more_nick_click", lines);
		Assert.Null(GameObject.Find("ParentsOverlay"));
		Play.Run("wait 2", "back", "tap ParentsButton");
		Assert.Contains("[upsight] billboard closed more_nick_click", lines);
		Assert.NotNull(GameObject.Find("ParentsOverlay"));
	}

	[Fact]
	public void BackKeyAsksBeforeClosingTheApp()
	{
		// Each back press shows the Quit dialogue. Cancelling keeps the app running.
		var lines = Play.Start("wait 2", "back", "dialog cancel", "back");
		Assert.Equal(2, lines.Count(l => l.StartsWith("[device] dialogue \"Quit\"")));
		Assert.False(Host.Quit);
		Play.Run("dialog ok");
		Assert.True(Host.Quit);
	}
}
