using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The hub: pup select's intro and swipes, the level select and the achievements on the pup pad.</summary>
public class PupSelectTests : GameTest
{
	[Fact]
	public void TheFirstArrivalPlaysTheIntrosThenSwipesSelectAndTheSelectedPupOpensItsLevelSelect()
	{
		Flight.ToPupSelect(false);
		Assert.Equal("PupSelectScene", Host.ActiveScene);
		Assert.NotNull(GameObject.Find("AirPatrollerIntro(Clone)"));
		Assert.Null(GameObject.Find("SkipButton"));
		Play.Run("wait 23");
		Assert.True(Flight.InOrder(Host.AudioPlayed, "Airpatroller", "Intro", "OnPanIntro", "chase_excited", "marshall_excited", "rocky_excited",
			"rubble_excited", "skye_excited", "zuma_excited", "pupselect_enter_first", "global_chase"));
		Assert.False(new UserProfile(0).IntroFirstPlay);
		Transform spotlight = Object.FindObjectOfType<CameraSpotlight>().transform;
		Assert.Equal("Chase", spotlight.parent.name);

		// A swipe to the left: Marshall, with the spotlight and his voice.
		Play.Run("drag 1000,700 400,700 0.3", "wait 3");
		Assert.Equal("Marshall", spotlight.parent.name);
		Assert.Contains("global_marshall", Host.AudioPlayed);
		// Tapping him: he spins and his level select opens on the pad; back closes it.
		Play.Run("tap Marshall");
		Assert.True(Flight.InState("Marshall", "selected_spin"));
		Assert.Contains("pupconfirm_marshall", Host.AudioPlayed);
		Play.Run("wait 5");
		Assert.Equal(Puppy.Marshall, ApplicationModel.CurrentPup);
		Assert.NotNull(GameObject.Find("LevelSelect(Clone)"));
		Play.Run("back", "wait 4");
		Assert.Null(GameObject.Find("LevelSelect(Clone)"));

		// Out to profile select and in again: now the intro has its skip button, which starts the pan at once.
		Play.Run("back", "wait 2", "tap ProfileButton1", "wait 1", "tap PlayButton", "wait 1");
		Assert.NotNull(GameObject.Find("SkipButton"));
		Host.AudioPlayed.Clear();
		Play.Run("tap SkipButton");
		Assert.Null(GameObject.Find("AirPatrollerIntro(Clone)"));
		Assert.Equal(new[] { "OnPanIntro" }, Host.AudioPlayed);
	}

	[Fact]
	public void AnIntroEndedByItsClipBeforeItsTimeCompletesOnce()
	{
		Play.Scene(() => { });
		ApplicationModel.CurrentProfile = new UserProfile(1);
		GameObject intro = Object.Instantiate(Resources.Load<GameObject>(PrefabsPupPad.AirPatrollerIntroPath));
		int completed = 0;
		intro.GetComponent<AirPatrollerIntroController>().IntroCompleteEvent = () => completed++;
		Play.Run("wait 5");
		intro.GetComponent<AirPatroller>().OnIntroComplete();
		Play.Run("wait 10");
		Assert.Equal(1, completed);
	}

	[Fact]
	public void AfterALevelTheLevelSelectRevealsItsNewBadgesAndSpecialAndOpensTheNextLevelWhichPlaysWithoutThePad()
	{
		List<string> lines = Flight.ToPupSelect();
		Flight.Fly(Flight.Start());
		Assert.True(Host.RunUntil(() => GameObject.Find("LevelSelect(Clone)") != null, 15));
		LevelSelectButton[] buttons = Object.FindObjectOfType<LevelSelectController>().buttons;
		// Level 1's new badge and its special are hidden until revealed, level 2 stays locked till then.
		Assert.False(buttons[0].badges[0].IsComplete);
		Assert.False(buttons[0].specialItem.IsComplete);
		Assert.False(buttons[1].InteractionEnabled);
		Assert.True(Host.RunUntil(() => Host.AudioPlayed.Contains("levelselect_success_chase"), 10));
		Assert.True(Flight.InOrder(Host.AudioPlayed, "EarnMultipleBadges", "levelselect_badge_boost", "levelselect_badge_barrelroll", "levelselect_success_chase"));
		Assert.True(buttons[0].badges[0].IsComplete);
		Assert.True(Host.RunUntil(() => buttons[1].Selected, 5));
		Assert.Equal(1, ApplicationModel.currentLevel);
		Assert.True(buttons[0].specialItem.IsComplete);
		Assert.True(buttons[0].InteractionEnabled);
		Assert.False(buttons[2].InteractionEnabled);

		// Level 2: GameScene without the loading pad.
		int from = lines.Count;
		Play.Run("wait 1", "tap LevelPlayButton");
		Assert.True(Host.RunUntil(() => Host.ActiveScene == "GameScene", 10));
		Assert.Equal(new[] { "[scene] PupPadLoadingScene", "[scene] GameScene" }, lines.Skip(from).Where(l => l.StartsWith("[scene]")));
		Assert.Equal("Level2", Object.FindObjectOfType<LevelManager>().levelNameToSpawn);
	}

	[Fact]
	public void ThePadSwapsItsContentAfterOneFadeAndALevelLoadsInAHubWithoutTheGameTransition()
	{
		FreshGame.Start(1, Puppy.Chase);
		// The hub as the example builds it, less the object that carries the camera into the level.
		MethodInfo hub = typeof(GameScenes).GetMethod("PupSelectScene", BindingFlags.NonPublic | BindingFlags.Static);
		Host.RegisterScene("PupSelectScene", () =>
		{
			hub.Invoke(null, null);
			Object.DestroyImmediate(GameObject.Find("PupSelectToGameTransition"));
		});
		SceneManager.GotoScene("PupSelectScene");
		Host.Run(2);
		int hidden = 0;
		Object.FindObjectOfType<PupPadController>().contentHidden += () => hidden++;
		// Forward: the level select fades out once and the achievements load straight after.
		Play.Run("tap LevelSelectForwardButton", "wait 0.2");
		Assert.NotNull(GameObject.Find("Achievements(Clone)"));
		Assert.Null(GameObject.Find("LevelSelect(Clone)"));
		Assert.Equal(1, hidden);
		Play.Run("wait 4", "back", "wait 4", "tap LevelPlayButton");
		Assert.True(Host.RunUntil(() => Host.ActiveScene == "GameLoadingPupPadScene", 5));
	}

	[Fact]
	public void NewAchievementsAreRevealedOneByOneBeforeTheLevelSelectAndBadgesSayTheirLines()
	{
		Flight.ToPupSelect();
		// Level 1 to the end: 20 bones and the golden bone earn achievements 1 to 3.
		Flight.Fly(Flight.Start());
		Assert.True(Host.RunUntil(() => GameObject.Find("Achievements(Clone)") != null, 2));
		Assert.Null(GameObject.Find("LevelSelect(Clone)"));
		AchievementBadge[] badges = Object.FindObjectOfType<AchievementScreenController>().badges;
		float[] Alphas() => badges.Select(b => b.badgeSprite.color.a).ToArray();
		Assert.Equal(new[] { 0.5f, 0.5f, 0.5f, 0.5f, 0.5f }, Alphas());
		Assert.True(Host.RunUntil(() => Host.AudioPlayed.Contains("achievement_unlocked_chase_1"), 5));
		Assert.Equal(new[] { 1, 0.5f, 0.5f, 0.5f, 0.5f }, Alphas());
		Assert.True(Host.RunUntil(() => Host.AudioPlayed.Contains("achievement_unlocked_chase_3"), 10));
		Assert.Equal(new[] { 1, 1, 1, 0.5f, 0.5f }, Alphas());
		Assert.True(Flight.InOrder(Host.AudioPlayed, "reward_intro", "sfx_badge", "achievement_unlocked_chase_1", "sfx_badge", "achievement_unlocked_chase_2", "sfx_badge", "achievement_unlocked_chase_3"));
		// Then the level select, and the reveal is not repeated.
		Assert.True(Host.RunUntil(() => GameObject.Find("LevelSelect(Clone)") != null, 5));
		Assert.Null(GameObject.Find("Achievements(Clone)"));
		Assert.Empty(ApplicationModel.AchievementProgress);

		// Forward from the level select, once its reveal is over: the badges from the database; an earned one says
		// its line, a locked one its objective first.
		Assert.True(Host.RunUntil(() => Host.AudioPlayed.Contains("levelselect_next_level"), 10));
		Play.Run("wait 2", "tap LevelSelectForwardButton", "wait 4");
		badges = Object.FindObjectOfType<AchievementScreenController>().badges;
		Assert.Equal(new[] { 1, 1, 1, 0.5f, 0.5f }, Alphas());
		Host.AudioPlayed.Clear();
		Play.Run("tap Achievement2", "wait 2", "tap Achievement4", "wait 3");
		Assert.Equal(new[] { "achievement_unlocked_chase_2", "reward_objective", "achievement_locked_chase_4" }, Host.AudioPlayed.Where(c => c.StartsWith("ach") || c.StartsWith("reward")));
	}
}
