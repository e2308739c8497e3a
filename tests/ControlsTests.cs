using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The controls no game scene places, in the example's ControlsScene (started as --scene ControlsScene does).</summary>
public class ControlsTests : GameTest
{
	[Fact]
	public void TheDraggableFollowsTheFingerAtItsScreenDepth()
	{
		Play.StartIn("ControlsScene", "wait 0.5", "drag Draggable 200,600");
		// 80 pixels a unit from the screen's middle, on the plane 10 in front of the UI camera.
		Assert.Equal(new Vector3(-5.5f, 2.5f, 0), GameObject.Find("Draggable").transform.position);
	}

	[Fact]
	public void TheUrlButtonOpensItsUrl()
	{
		Assert.Contains("[url] " + ControlsScene.Url, Play.StartIn("ControlsScene", "wait 0.5", "tap UrlButton"));
	}

	[Fact]
	public void TheKeyboardTextIsCutToTheLimitAndHandedOnTrimmedOrEmptyWhenCancelled()
	{
		List<string> lines = Play.StartIn("ControlsScene", "wait 0.5", "tap KeyboardButton", "type Ryder and the pups");
		Assert.Equal("Ryder and ", Object.FindObjectOfType<KeyboardTextInput>().currentEnteredText);
		Play.Run("keyboard done", "tap KeyboardButton", "type Skye", "keyboard cancel");
		Assert.Equal(new[] { "KeyboardClosedEvent \"Ryder and\"", "KeyboardClosedEvent \"\"" }, lines.FindAll(l => l.StartsWith("KeyboardClosedEvent")));
	}
}
