using UnityEngine;
using Xunit;

/// <summary>The global game time the tracing event slows to a stop: animators and particles follow it.</summary>
public class TimeControlTests
{
	Animator dog;
	ParticleSystem sparkles;

	void Scene()
	{
		FreshGame.Start();
		Host.RegisterScene("Time", () =>
		{
			dog = Build.Add<Animator>("Dog");
			dog.gameObject.AddComponent<AnimatorTimeController>();
			sparkles = Build.Add<ParticleSystem>("Sparkles");
			// Sparkles keep a fifth of their speed when time stops.
			sparkles.gameObject.AddComponent<ParticleSystemTimeController>().minTime = 0.2f;
		});
		Host.LoadScene("Time");
		Host.Frame();
	}

	[Fact]
	public void AlmostStoppedTimeSnapsToAFullStopAndNeverRunsBackwards()
	{
		Scene();
		TimeControl.GlobalTime = 0.0005f;
		Host.Frame();
		Assert.Equal(0, TimeControl.GlobalTime);
		Assert.Equal(0, dog.speed);
		Assert.Equal(0.2f, sparkles.playbackSpeed);

		TimeControl.GlobalTime = 0.5f;
		Host.Frame();
		Assert.Equal(0.5f, dog.speed);
		Assert.Equal(0.5f, sparkles.playbackSpeed);

		TimeControl.GlobalTime = -1;
		Host.Frame();
		Assert.Equal(0, TimeControl.GlobalTime);
		Assert.Equal(0, dog.speed);
		Assert.Equal(0.2f, sparkles.playbackSpeed);
	}

	[Fact]
	public void WhatAppearsWhileTimeIsSlowedStartsSlowedWithinItsBoundsAndFollowsLaterChanges()
	{
		Scene();
		TimeControl.GlobalTime = 0.3f;
		Host.Run(0.2f);
		Animator late = new GameObject("Late").AddComponent<Animator>();
		late.gameObject.AddComponent<AnimatorTimeController>();
		Assert.Equal(0.3f, late.speed);
		TimeControl.GlobalTime = 1;
		Host.Frame();
		Assert.Equal(1, late.speed);
		Assert.Equal(1, dog.speed);

		// Sparkles made while time is stopped start at their minimum, as those already there are.
		GameObject prefab = Host.Prefab("Sparkles");
		prefab.AddComponent<ParticleSystem>();
		prefab.AddComponent<ParticleSystemTimeController>().minTime = 0.2f;
		TimeControl.GlobalTime = 0;
		Host.Frame();
		ParticleSystem made = Object.Instantiate(prefab).GetComponent<ParticleSystem>();
		Assert.Equal(0.2f, made.playbackSpeed);
		Assert.Equal(0.2f, sparkles.playbackSpeed);
	}
}
