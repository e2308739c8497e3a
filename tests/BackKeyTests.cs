/*
 * Presses the device back key in the title, profile, pup-select and game scenes through scripted
 * Play steps, and checks what each press closes or where it leads. Then it drives
 * DeviceBackButtonManager directly: actions registered under keys, a stack of keys pushed for each
 * press, a default key for an empty stack, and a flag that blocks presses.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BackKeyTests : GameTest
{
	[Fact]
	public void ProfileSelectBackClosesTheTopPopupThenLeaves()
	{
		// Two overlays are open here, the privacy one and then the profile's create popup; the
		// single back closes only the later one.
		Play.Start("wait 2", "tap PlayButton", "wait 2", "tap PrivacyButton", "tap ProfileButton1", "back");
		Assert.Null(GameObject.Find("CreatePopup"));
		Assert.NotNull(GameObject.Find("PrivacyOverlay"));
		Play.Run("back");
		Assert.Null(GameObject.Find("PrivacyOverlay"));
		Assert.Equal("ProfileSelectScene", Host.ActiveScene);
		Play.Run("back", "wait 1");
		Assert.Equal("TitleScene", Host.ActiveScene);
		// Leaving profile select with back must not have created a profile in slot 0.
		Assert.False(UserProfile.ProfileExists(0));
	}

	[Fact]
	public void PupSelectBackClosesTheLevelSelectThenTheSceneDefaultLeaves()
	{
		Play.Start();
		// The profile is set directly, as Flight does, before walking into pup select; the
		// 25-second wait covers the intro and pan until Chase can be tapped.
		ApplicationModel.CurrentProfile = new UserProfile(0);
		Play.Run("wait 2", "tap PlayButton", "wait 2", "tap ProfileButton1", "wait 1", "tap PlayButton", "wait 25", "tap Chase", "wait 6");
		Assert.Equal("PupSelectScene", Host.ActiveScene);
		Assert.NotNull(GameObject.Find("LevelSelect(Clone)"));
		// The first back removes only the level-select popup and stays in pup select; with nothing
		// else on top, the second falls to the scene's own action.
		Play.Run("back", "wait 4");
		Assert.Null(GameObject.Find("LevelSelect(Clone)"));
		Assert.Equal("PupSelectScene", Host.ActiveScene);
		Play.Run("back", "wait 2");
		Assert.Equal("ProfileSelectScene", Host.ActiveScene);
	}

	[Fact]
	public void GameSceneBackPausesByDefaultAndTheNextBackResumes()
	{
		Play.Start();
		ApplicationModel.CurrentProfile = new UserProfile(0);
		Play.Run("wait 2", "tap PlayButton", "wait 2", "tap ProfileButton1", "wait 1", "tap PlayButton", "wait 25", "tap Chase", "wait 6", "tap LevelPlayButton", "wait 20");
		Assert.Equal("GameScene", Host.ActiveScene);
		Play.Run("back");
		Assert.NotNull(GameObject.Find("PauseUI"));
		// A paused game stops time entirely; resuming restores a time scale of 1.
		Assert.Equal(0, Time.timeScale);
		Play.Run("back");
		Assert.Null(GameObject.Find("PauseUI"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void BackRunsTheTopKeyFirstThenTheDefaultAndNothingWhileBlocked()
	{
		var ran = new List<string>();
		// Reset and Clear leave exactly the three registrations below, so no action from an
		// earlier scene can run.
		Play.Reset();
		DeviceBackButtonManager.Clear();
		foreach (string key in new[] { "a", "b", "scene" })
			DeviceBackButtonManager.RegisterBackButtonAction(() => ran.Add(key), key);
		// Registering alone pushes nothing, and with no default key yet a press runs nothing.
		DeviceBackButtonManager.ExecuteBackButton();
		Assert.Empty(ran);
		DeviceBackButtonManager.DefaultBackKey = "scene";
		DeviceBackButtonManager.AddActionToStack("a");
		DeviceBackButtonManager.AddActionToStack("b");
		DeviceBackButtonManager.AddActionToStack("unknown");
		// Five presses give four runs: b before a (last pushed first), the unknown key with no
		// action runs nothing, and once the stack is empty each press runs the default "scene".
		for (int i = 0; i < 5; i++)
			DeviceBackButtonManager.ExecuteBackButton();
		Assert.Equal(new[] { "b", "a", "scene", "scene" }, ran);
		ran.Clear();
		DeviceBackButtonManager.AddActionToStack("a");
		DeviceBackButtonManager.AllowBackButtonExecute = false;
		// While blocked, a press neither runs nor pops the top key, so "a" is still next.
		DeviceBackButtonManager.ExecuteBackButton();
		Assert.Empty(ran);
		Assert.Equal("a", DeviceBackButtonManager.NextActionOnStack());
		DeviceBackButtonManager.AllowBackButtonExecute = true;
		DeviceBackButtonManager.ExecuteBackButton();
		DeviceBackButtonManager.ExecuteBackButton();
		Assert.Equal(new[] { "a", "scene" }, ran);
	}
}
