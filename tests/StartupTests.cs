/*
 * Runs the start-up script from a reset game: granted permissions reach the title screen, and
 * refused ones quit the app. Parallel test runs are switched off for the whole assembly, as the
 * tests share the static Host and Play state.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartupTests
{
	[Fact]
	public void GrantedPermissionsLeadToTheTitleScreen()
	{
		var lines = new List<string>();
		Play.Reset();
		Host.Output = lines.Add;
		Player.RunScript(new[] { "wait 2" });
		Assert.Equal("TitleScene", Host.ActiveScene);
		Assert.Contains("[upsight] milestone app_start", lines);
		Assert.Contains("OnEnter_en", Host.AudioPlayed);
	}

	[Fact]
	public void RefusedPermissionsCloseTheApp()
	{
		Play.Reset();
		Player.RunScript(new[] { "permissions refused", "wait 2" });
		Assert.True(Host.Quit);
		Assert.NotEqual("TitleScene", Host.ActiveScene);
	}
}
