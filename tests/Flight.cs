using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The player's way into pup select and through Chase's levels, for the tests of the hub and the levels.</summary>
static class Flight
{
	/// <summary>
	/// Starts afresh with the profile of slot 0 (made directly: the game's profile thread needs real time) and goes to
	/// pup select; with intro, the air patroller's intro and the pan run until Chase is selected. Returns the printed lines.
	/// </summary>
	public static List<string> ToPupSelect(bool intro = true)
	{
		List<string> lines = Play.Start();
		ApplicationModel.CurrentProfile = new UserProfile(0);
		Play.Run("wait 2", "tap PlayButton", "wait 2", "tap ProfileButton1", "wait 1", "tap PlayButton", "wait " + (intro ? 24 : 1));
		return lines;
	}

	/// <summary>Chase's level select, then play the selected level; waits until the level's intro is over.</summary>
	public static DogController Start()
	{
		Play.Run("tap Chase", "wait 5", "tap LevelPlayButton");
		return Playing();
	}

	/// <summary>Waits until the level's intro is over (the pause button shows); returns the dog.</summary>
	public static DogController Playing()
	{
		Assert.True(Host.RunUntil(() => GameObject.Find("PauseButton") != null, 40));
		return Object.FindObjectOfType<DogController>();
	}

	/// <summary>Flies on until the dog has hit the wall head-on, then steers round it and back to the middle.</summary>
	public static void RoundTheWall(DogController dog)
	{
		Assert.True(Host.RunUntil(() => dog.Speed < 0, 20));
		Play.Run("drag 640,300 970,300 0.3", "wait 1.1", "drag 970,300 640,300 0.3");
	}

	/// <summary>Flies on into the special object and traces its shape once it shows.</summary>
	public static void Trace()
	{
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<GestureShape>() != null, 10));
		Play.Run("wait 0.5", "trace");
	}

	/// <summary>A whole level: round the wall, the special traced, the end, until back in pup select.</summary>
	public static void Fly(DogController dog)
	{
		RoundTheWall(dog);
		Trace();
		Assert.True(Host.RunUntil(() => Host.ActiveScene == "PupSelectScene", 40));
	}

	/// <summary>Whether the items occur in the list in this order (others may come between).</summary>
	public static bool InOrder(IEnumerable<string> list, params string[] items)
	{
		int next = 0;
		foreach (string item in list)
			if (next < items.Length && item == items[next])
				next++;
		return next == items.Length;
	}

	/// <summary>The state the animator of that object (or its child) is in.</summary>
	public static bool InState(string name, string state)
	{
		return GameObject.Find(name).GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
	}

	public static List<BadgeCollectableType> SavedBadges(int level)
	{
		UserProfile profile = new UserProfile(0);
		return profile.GetBadgesForLevel(profile.GetLevelScoreDataForPuppyForLevel(Puppy.Chase, level)).Select(b => b.GetBadgeCollectableType()).ToList();
	}
}
