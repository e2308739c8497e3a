using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The pup-select camera: six pups 30 degrees apart (20 to 170, as pup select lays them out); a swipe turns the
/// camera and it snaps to a pup.
/// </summary>
public class CameraRotationTests
{
	CameraRotation rotation;
	readonly List<string> events = new List<string>();

	/// <summary>Pup select's arc, or (sceneArc false) the component's own default arc, -90 to 90.</summary>
	void Scene(int pups = 6, bool sceneArc = true)
	{
		FreshGame.Start();
		Host.RegisterScene("Rotation", () =>
		{
			Build.Touch();
			rotation = Build.MainCamera("Camera", new Vector3(0, 1, 0)).gameObject.AddComponent<CameraRotation>();
			if (sceneArc)
			{
				rotation.startAngle = 20;
				rotation.endAngle = 170;
			}
			rotation.rotationSpeed = 60;
			rotation.targets = new Transform[pups];
			for (int i = 0; i < pups; i++)
				rotation.targets[i] = Build.Object("Pup" + i).transform;
			rotation.targetSelected += i => events.Add("selected " + i);
			rotation.targetSnapCompleted += i => events.Add("snapped " + i);
			rotation.onTargetDeselected += () => events.Add("deselected");
		});
		Host.LoadScene("Rotation");
		Host.Run(0.2f);
	}

	float Angle => rotation.transform.rotation.eulerAngles.y;

	/// <summary>A horizontal drag from x by dx pixels in that many frames, then the finger lifts; the snap runs.</summary>
	void Swipe(float x, float dx, int frames)
	{
		Host.TouchDown(new Vector2(x, 400));
		Host.Frame();
		for (int i = 1; i <= frames; i++)
		{
			Host.TouchMove(new Vector2(x + dx * i / frames, 400));
			Host.Frame();
		}
		Host.TouchUp();
		Host.Frame();
		Assert.True(Host.RunUntil(() => !rotation.IsSnapping, 5));
	}

	[Fact]
	public void SnappingEndsExactlyOnTheTargetAndTellsOnce()
	{
		Scene();
		rotation.SnapTo(3);
		Assert.Equal(new[] { "selected 3" }, events);
		Assert.True(Host.RunUntil(() => !rotation.IsSnapping, 5));
		Assert.Equal(110, Angle, 3);
		Host.Run(0.5f);
		Assert.Equal(new[] { "selected 3", "snapped 3" }, events);

		// Immediate: there at once, both events without a frame.
		events.Clear();
		rotation.SnapTo(1, true);
		Assert.Equal(50, Angle, 3);
		Assert.Equal(new[] { "selected 1", "snapped 1" }, events);

		// Pointing between two pups stops a running snap and stays there.
		events.Clear();
		rotation.SnapTo(4);
		Host.Frame();
		rotation.PointToFloat(2.5f);
		Host.Run(1);
		Assert.Equal(95, Angle, 3);
		Assert.Equal(new[] { "selected 4" }, events);
	}

	[Fact]
	public void AFastSwipeGoesToTheNextPupASlowDragOfTheSameLengthSnapsBack()
	{
		Scene();
		rotation.SnapTo(1, true);
		events.Clear();
		// A finger moving left turns the camera to the following pups.
		Swipe(900, -200, 20);
		Assert.Equal(new[] { "deselected", "selected 1", "snapped 1" }, events);
		Assert.Equal(50, Angle, 3);
		Swipe(900, -200, 2);
		Assert.Equal(80, Angle, 3);
		Swipe(300, 200, 2);
		Assert.Equal(50, Angle, 3);

		// No pup past the last one.
		rotation.SnapTo(5, true);
		Swipe(900, -200, 2);
		Assert.Equal(170, Angle, 3);

		// A move under 1.5 % of the screen width is a tap: no drag, no snap.
		events.Clear();
		Swipe(600, 15, 3);
		Assert.Empty(events);
		Assert.Equal(170, Angle, 3);
	}

	[Fact]
	public void TheDefaultArcAcrossZeroReachesTheTargetsBelowZeroAndSwipesAcrossIt()
	{
		// Five targets 45 degrees apart from -90 (read back as 270).
		Scene(5, false);
		rotation.SnapTo(0);
		Assert.True(Host.RunUntil(() => !rotation.IsSnapping, 5));
		Assert.Equal(270, Angle, 3);
		Swipe(900, -200, 2);
		Assert.Equal(315, Angle, 3);
		// On to 0, then a slow drag below it snaps back there, and a swipe goes on past it.
		Swipe(900, -200, 2);
		Swipe(300, 200, 20);
		Swipe(900, -200, 2);
		Assert.Equal(45, Angle, 3);
		Assert.Equal(new[] { "selected 0", "snapped 0", "deselected", "selected 1", "snapped 1", "deselected", "selected 2", "snapped 2",
			"deselected", "selected 2", "snapped 2", "deselected", "selected 3", "snapped 3" }, events);
	}
}
