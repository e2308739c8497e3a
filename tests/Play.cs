using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Starts the game afresh as the tests' player and collects what it prints.</summary>
static class Play
{
	/// <summary>
	/// A fresh engine and data folder, nothing loaded yet, and none of the game's static state left over from an earlier
	/// test (as in a new process); frames at that many game seconds per real second (0: as fast as they run).
	/// </summary>
	public static void Reset(float speed = 0)
	{
		Host.Output = null;
		ApplicationModel.CurrentProfile = null;
		ApplicationModel.CurrentPup = Puppy.NONE;
		ApplicationModel.currentLevel = 0;
		ApplicationModel.Score = 0;
		ApplicationModel.ClearLevelProgress();
		ApplicationModel.ClearAchievementProgress();
		_ = ApplicationModel.ShowProgressOnLevelSelectScreen;
		_ = ApplicationModel.PupSelectToGameTransitionObject;
		DeviceBackButtonManager.Clear();
		GestureShapeEvent.gestureEventActive = false;
		Player.Speed = speed;
		Player.FirstScene = "InitialisationScene";
		Player.Start("test-data");
	}

	/// <summary>Starts afresh and runs the script, frames as fast as they run; returns the printed lines (later ones too).</summary>
	public static List<string> Start(params string[] script)
	{
		return Begin(0, script);
	}

	/// <summary>The same in step with the clock, for the game's own threads.</summary>
	public static List<string> StartRealTime(params string[] script)
	{
		return Begin(1, script);
	}

	/// <summary>Starts afresh in that scene, as the start's --scene does, and runs the script.</summary>
	public static List<string> StartIn(string scene, params string[] script)
	{
		return Begin(0, script, scene);
	}

	static List<string> Begin(float speed, string[] script, string scene = "InitialisationScene")
	{
		Reset(speed);
		Player.FirstScene = scene;
		List<string> lines = new List<string>();
		Host.Output = lines.Add;
		Player.RunScript(script);
		return lines;
	}

	/// <summary>Starts afresh with a scene of the test's own making, past the TouchController's start-up pause.</summary>
	public static void Scene(Action builder)
	{
		Reset();
		Host.RegisterScene("TestScene", builder);
		Host.LoadScene("TestScene");
		Host.Run(0.2f);
	}

	/// <summary>More commands in the running game.</summary>
	public static void Run(params string[] script)
	{
		foreach (string line in script)
			Player.Run(line.Split(' '));
	}

	/// <summary>The active object's TextMesh text, or null when it is not shown.</summary>
	public static string Text(string name)
	{
		GameObject go = GameObject.Find(name);
		return go != null ? go.GetComponent<TextMesh>().text : null;
	}
}

/// <summary>Base of the tests that run the game: a test fails when the game threw on the way.</summary>
public abstract class GameTest : IDisposable
{
	public void Dispose()
	{
		Assert.Empty(Host.Exceptions);
	}
}
