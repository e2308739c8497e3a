using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Chase's levels played from pup select: the loading pad, the flight, collecting, tracing, pause, the end.</summary>
public class LevelTests : GameTest
{
	[Fact]
	public void TheLoadingPadPlaysTheLevelIntroWhileGameSceneWaitsBehindIt()
	{
		List<string> lines = Flight.ToPupSelect();
		Play.Run("tap Chase", "wait 5", "tap LevelPlayButton");
		Assert.True(Host.RunUntil(() => Host.ActiveScene == "GameLoadingPupPadScene", 2));
		Assert.True(Host.RunUntil(() => Host.AudioPlayed.Contains("puplevelintro_chase"), 3));
		Assert.NotNull(GameObject.Find("EndOfLevel_Chase(Clone)"));
		Play.Run("wait 0.5");
		Assert.Contains("--> Loading Level/Scene", lines);
		Assert.Equal("GameLoadingPupPadScene", Host.ActiveScene);
		// The intro over, the pad hides its content first; then GameScene starts.
		Assert.True(Host.RunUntil(() => GameObject.Find("EndOfLevel_Chase(Clone)") == null, 5));
		Assert.Equal("GameLoadingPupPadScene", Host.ActiveScene);
		Assert.True(Host.RunUntil(() => Host.ActiveScene == "GameScene", 3));
	}

	[Fact]
	public void TheFirstPlayHasRydersTutorialThenTheLevelIntroAndIsNotRepeated()
	{
		Flight.ToPupSelect();
		Play.Run("tap Chase", "wait 5", "tap LevelPlayButton");
		Assert.True(Host.RunUntil(() => Host.AudioPlayed.Contains("tutorial_1"), 30));
		Assert.NotNull(GameObject.Find("RyderSprite"));
		Assert.True(new UserProfile(0).FirstPlay);
		Assert.True(Host.RunUntil(() => Host.AudioPlayed.Contains("chase_start_level"), 10));
		Assert.True(Flight.InOrder(Host.AudioPlayed, "tutorial_1", "tutorial_2", "tutorial_3", "level_intro", "level_intro_dino_1", "chase_start_level"));
		Assert.False(new UserProfile(0).FirstPlay);
		// Home, and the level again: no tutorial this time.
		Play.Run("tap PauseButton", "tap PauseHomeButton");
		Assert.True(Host.RunUntil(() => Host.ActiveScene == "PupSelectScene", 10));
		Host.AudioPlayed.Clear();
		Play.Run("wait 3", "tap LevelPlayButton");
		Assert.True(Host.RunUntil(() => Host.AudioPlayed.Contains("level_intro"), 30));
		Assert.DoesNotContain("tutorial_1", Host.AudioPlayed);
	}

	[Fact]
	public void TheDogFliesForwardSteersAndHitsTheWallAfterTheCameraTransition()
	{
		Flight.ToPupSelect();
		ApplicationModel.CurrentProfile.FirstPlay = false;
		// Level 1 shortened so that the dog meets a wall while the boost badge's boost lasts, then a second one.
		LevelDefinition level = Resources.Load<LevelDefinition>("Levels/Level1");
		level.levelSegments = new[] { "Start", "BadgeChooser", "Wall", "BadgeChooser", "BadgeChooser", "Wall", "End" }.Select(n => level.levelSegments.First(s => s.name == "Segment_" + n)).ToArray();
		Play.Run("tap Chase", "wait 5", "tap LevelPlayButton");
		Assert.True(Host.RunUntil(() => Host.ActiveScene == "GameScene", 10));
		DogController dog = Object.FindObjectOfType<DogController>();
		Assert.Equal("Chase(Clone)", dog.name);
		// The level: its segments end to end on the floor, the golden bone on Chase's level.
		Transform[] segments = Object.FindObjectOfType<LevelManager>().levelSegmentParent.Cast<Transform>().ToArray();
		Assert.Equal(new[] { "Start", "Badge_BarrelRoll", "Wall", "Badge_BarrelRoll", "Badge_BarrelRoll", "Wall", "End" }.Select(n => "Segment_" + n + "(Clone)"), segments.Select(s => s.name));
		for (int i = 1; i < segments.Length; i++)
			Assert.Equal(segments[i - 1].position.z + segments[i - 1].GetComponent<LevelSegment>().length, segments[i].position.z);
		Assert.Equal(segments[^1].position.z + 60, Object.FindObjectOfType<FloorMeshGenerator>().entireFloorLength);
		Assert.NotNull(Object.FindObjectOfType<GoldBoneCollectable>());

		// The camera transition and the intro first: the dog waits above until the air patroller's doors open.
		Play.Run("wait 1");
		Assert.False(dog.canMoveForward);
		Assert.True(Host.RunUntil(() => GameObject.Find("PauseButton") != null, 30));
		Assert.True(Flight.InOrder(Host.AudioPlayed, "pupselect_Chase", "DoorsOpen"));
		Assert.True(dog.canMoveForward);
		Assert.True(Host.RunUntil(() => dog.Speed >= DogController.maxSpeed, 5));
		Assert.True(dog.contrails.All(c => c.HasTrail));
		Assert.Equal("music_loop_level1", AudioManager.GetChannel("music").GetAudioSource("music_loop_level1").CurrentAudioSource.clip.name);
		Assert.True(AudioManager.GetChannel("music").GetAudioSource("music_loop_level1").CurrentAudioSource.isPlaying);
		float z = dog.transform.position.z;
		Play.Run("wait 1");
		Assert.True(dog.transform.position.z - z > 30);

		// Head-on into the wall, boosting: speed -8, the boost over, the crash and a voice, no contrails.
		Assert.True(dog.IsBoosting);
		Assert.True(Host.RunUntil(() => dog.Speed < 0, 10));
		Assert.InRange(dog.transform.position.z, 135, 140);
		Assert.InRange(dog.Speed, -8, -7);
		Assert.False(dog.IsBoosting);
		Assert.DoesNotContain(dog.contrails, c => c.HasTrail);
		Assert.Contains("sfx_ppaa_level_collide", Host.AudioPlayed);
		Assert.Contains(Host.AudioPlayed, clip => clip.StartsWith("chase_collide_"));
		// Steered round it (it stops the dog again until clear), then to x 5: only the left wing scrapes the second wall.
		for (int i = 0; i < 5 && dog.transform.position.z < 141; i++)
			Play.Run("wait 0.5", "drag 640,300 970,300 0.3", "wait 1");
		float x = 0;
		Assert.True(Host.RunUntil(() => System.Math.Abs(x - (x = dog.transform.position.x)) < 0.01f, 3));
		Play.Run($"drag 640,300 {640 + (int)((5 - x) * 32)},300 0.3");
		bool sparks = false;
		Assert.True(Host.RunUntil(() => (sparks |= dog.sparks[0].gameObject.activeSelf) && dog.transform.position.z > 295, 8));
		Assert.InRange(dog.transform.position.x, 4.6f, 5.6f);
		Assert.Contains("sfx_ppaa_level_sparks", Host.AudioPlayed);

		// Loaded without pup select's transition, play starts at once.
		Host.LoadScene("GameScene");
		Host.Frame();
		Assert.True(Object.FindObjectOfType<DogController>().canMoveForward);
		Assert.NotNull(GameObject.Find("PauseButton"));
	}

	[Fact]
	public void BonesCountWithASoundBadgesFillTheirSlotsWithAStuntAndTheBoostBadgeBoosts()
	{
		List<string> lines = Flight.ToPupSelect();
		ApplicationModel.CurrentProfile.FirstPlay = false;
		DogController dog = Flight.Start();
		ProgressUi ui = Object.FindObjectOfType<ProgressUiManager>().activeProgressUi;
		// Level 1 has one badge type: the barrel roll (the boost badge boosts but has no slot).
		BadgeSlot roll = Assert.Single(ui.badgeSlots);
		Assert.Equal(BadgeCollectableType.BarrelRoll, roll.type);
		Assert.True(Host.RunUntil(() => dog.IsBoosting, 5));
		Assert.Equal(10, ApplicationModel.Score);
		Assert.Equal("10", ui.boneCountText.text);
		Assert.False(roll.IsFull);
		Assert.True(Host.RunUntil(() => dog.Speed > DogController.maxSpeed + 10, 1));
		Assert.True(Host.RunUntil(() => roll.IsFull, 5));
		Assert.True(dog.anim.GetCurrentAnimatorStateInfo(0).IsName("Roll"));
		// No treat voice for the first bones (within 15 s of the start). Held at the wall for 12 s, the bones after it
		// come later than that and bring one (not one per bone).
		Assert.True(Host.RunUntil(() => dog.Speed < 0, 10));
		Assert.DoesNotContain("treat_chase", Host.AudioPlayed);
		Play.Run("wait 12");
		Flight.RoundTheWall(dog);
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<GestureShape>() != null, 10));
		Assert.Single(Host.AudioPlayed, "treat_chase");
		Assert.Contains("Gold bone collected.", lines);
		Assert.Contains("golden_bone_collected", Host.AudioPlayed);
		Assert.Contains("global_badge_5", Host.AudioPlayed);
		Assert.Contains("global_badge_2", Host.AudioPlayed);
		Assert.True(ApplicationModel.Score > 15);
		Assert.Equal(ApplicationModel.Score, Host.AudioPlayed.Count(c => c == "sfx_ppaa_level_bone"));
		Assert.Equal(ApplicationModel.Score.ToString(), ui.boneCountText.text);
	}

	[Fact]
	public void FlyingIntoTheSpecialObjectStopsTimeForTracingThenItFliesIntoTheProgressUi()
	{
		Flight.ToPupSelect();
		DogController dog = Flight.Start();
		SpecialLevelObject special = Object.FindObjectOfType<SpecialLevelObject>();
		Assert.Equal("chase_special_1(Clone)", special.name);
		Flight.RoundTheWall(dog);
		Assert.True(Host.RunUntil(() => GestureShapeEvent.gestureEventActive, 10));
		Assert.True(special == null);
		Assert.False(dog.interactionAllowed);
		// Time slows to a stop, the dog's animator and the collect particles with it; then the shape shows.
		Assert.True(Host.RunUntil(() => TimeControl.GlobalTime == 0, 3));
		Play.Run("wait 0.1");
		Assert.Equal(0, dog.anim.speed);
		Assert.Equal(0, GameObject.Find("Particles").GetComponent<ParticleSystem>().playbackSpeed);
		GestureShape shape = Object.FindObjectOfType<GestureShape>();
		Assert.NotNull(shape);
		float z = dog.transform.position.z;
		Play.Run("wait 1");
		Assert.Equal(z, dog.transform.position.z);
		Assert.Contains("trace_1", Host.AudioPlayed);
		ProgressUi ui = Object.FindObjectOfType<ProgressUiManager>().activeProgressUi;
		Assert.False(ui.specialSlot.IsFull);

		Play.Run("trace", "wait 0.1");
		Assert.True(shape == null);
		Assert.Contains("trace_success", Host.AudioPlayed);
		Play.Run("wait 0.5");
		Assert.Equal(1, TimeControl.GlobalTime);
		Assert.Equal(1, dog.anim.speed);
		Assert.False(ui.specialSlot.IsFull);
		Assert.True(Host.RunUntil(() => ui.specialSlot.IsFull, 3));
		Assert.True(Object.FindObjectOfType<GameSceneController>().specialLevelObjectCollected);
		Assert.True(Host.RunUntil(() => dog.interactionAllowed && !GestureShapeEvent.gestureEventActive, 2));
		Assert.True(dog.IsBoosting);
	}

	[Fact]
	public void AShapeTracedWhileTheInstructionsStillPlayEndsThemAndLeavesNoPromptBehind()
	{
		Flight.ToPupSelect();
		ApplicationModel.CurrentProfile.FirstPlay = false;
		Flight.RoundTheWall(Flight.Start());
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<GestureShape>() != null, 10));
		// Level 1 says three lines before the shape's own. A quick finger: each frame a little ahead of the shape's
		// progress, lifted at 90 % (it fills itself from there).
		GestureShape shape = Object.FindObjectOfType<GestureShape>();
		Vector3[] v = ((MeshCollider)shape.touchCollider).sharedMesh.vertices;
		Host.Frame();
		for (int f = 0; f < 90 && shape.CurrentPercentage < 90; f++)
		{
			// The strip's vertex pairs are evenly spaced along the shape (U from 0 to 1).
			float at = (shape.CurrentPercentage + 3) / 100 * (v.Length / 2 - 1);
			int k = (int)at;
			Vector3 p = Vector3.Lerp(v[2 * k] + v[2 * k + 1], v[2 * k + 2] + v[2 * k + 3], at - k) / 2;
			p = shape.renderCam.WorldToScreenPoint(shape.touchCollider.transform.TransformPoint(p));
			if (f == 0) Host.TouchDown(new Vector2(p.x, p.y)); else Host.TouchMove(new Vector2(p.x, p.y));
			Host.Frame();
		}
		Host.TouchUp();
		Assert.True(Host.RunUntil(() => shape == null, 1));
		Assert.Contains("trace_success", Host.AudioPlayed);
		// The rest of the instructions and the shape's prompt are not said, and no prompt trigger is left.
		Assert.True(Host.RunUntil(() => !GestureShapeEvent.gestureEventActive, 5));
		Play.Run("wait 3");
		Assert.DoesNotContain("trace_2", Host.AudioPlayed);
		Assert.False(AudioManager.IsUsingTemporaryTimeoutTrigger());
	}

	[Fact]
	public void PauseStopsPlayAndSoundUntilClosedTheBackgroundPausesAndHomeLeaves()
	{
		Flight.ToPupSelect();
		Play.Run("tap Chase", "wait 5", "tap LevelPlayButton");
		Assert.True(Host.RunUntil(() => Host.ActiveScene == "GameScene", 10));
		// The app to the background during the camera transition: paused, and it stays paused on resume.
		Play.Run("wait 2", "app-pause", "app-resume");
		Assert.NotNull(GameObject.Find("PauseUI"));
		Assert.Equal(0, Time.timeScale);
		Play.Run("tap PauseCloseButton");
		Assert.Null(GameObject.Find("PauseUI"));
		DogController dog = Flight.Playing();

		// The pause button during Ryder's tutorial: play, input and the voice stop until it is closed.
		Assert.True(Host.RunUntil(() => Host.AudioPlayed.Contains("tutorial_1"), 5));
		Play.Run("tap PauseButton");
		Assert.NotNull(GameObject.Find("PauseUI"));
		Assert.Null(GameObject.Find("PauseButton"));
		Assert.Equal(0, Time.timeScale);
		Vector3 position = dog.transform.position;
		Play.Run("wait 2", "drag 640,300 970,300 0.3", "wait 1");
		Assert.Equal(position, dog.transform.position);
		Assert.DoesNotContain("tutorial_2", Host.AudioPlayed);
		Play.Run("tap PauseCloseButton");
		Assert.Null(GameObject.Find("PauseUI"));
		Assert.Equal(1, Time.timeScale);
		Assert.True(Host.RunUntil(() => Host.AudioPlayed.Contains("tutorial_2"), 1.5f));
		Play.Run("drag 640,300 970,300 0.3", "wait 1");
		Assert.True(dog.transform.position.x > 5);
		Assert.True(dog.transform.position.z > position.z + 10);

		Play.Run("tap PauseButton", "tap PauseHomeButton");
		Assert.True(Host.RunUntil(() => Host.ActiveScene == "PupSelectScene", 10));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TheEndCarriesTheDogUpItsCurveSavesTheLevelAndCountsTheSpecialsOnThePad()
	{
		List<string> lines = Flight.ToPupSelect();
		DogController dog = Flight.Start();
		Flight.RoundTheWall(dog);
		Flight.Trace();
		Assert.True(Host.RunUntil(() => lines.Contains("SaveProgress : Chase"), 20));
		Assert.False(dog.canMoveForward);
		float y = dog.transform.position.y;
		Play.Run("wait 1");
		Assert.True(dog.transform.position.y > y + 1);
		UserProfile profile = new UserProfile(0);
		Assert.True(profile.GetLevelScoreDataForPuppyForLevel(Puppy.Chase, 0).SpecialObjectCollected);
		Assert.Equal(new[] { BadgeCollectableType.Boost, BadgeCollectableType.BarrelRoll }, Flight.SavedBadges(0));
		// 20 bones (both score targets) and the golden bone.
		Assert.Equal(new[] { 0, 1, 2 }, profile.GetAchievementIndexesForPup(Puppy.Chase));

		// The end-of-level voice, then the pad: one special of five, counted aloud, four to go; then pup select.
		Assert.True(Host.RunUntil(() => GameObject.Find("EndOfLevel_Chase(Clone)") != null, 10));
		Assert.True(Host.RunUntil(() => Host.AudioPlayed.Contains("payoff_fossils_3_4"), 10));
		Assert.True(Flight.InOrder(Host.AudioPlayed, "chase_end_level_1", "chase_end_level_2", "payoff_1", "global_object_single_2", "payoff_remaining", "global_number_4"));
		Assert.NotNull(GameObject.Find("Number1"));
		Assert.Null(GameObject.Find("Number2"));
		Assert.NotNull(GameObject.Find("Incomplete"));
		Assert.Null(GameObject.Find("Complete"));
		Assert.True(Host.RunUntil(() => Host.ActiveScene == "PupSelectScene", 5));

		// Level 2 with its special missed (steered wide of the wall and the special): straight back to pup select.
		Assert.True(Host.RunUntil(() => Host.AudioPlayed.Contains("levelselect_next_level"), 20));
		Play.Run("wait 2", "tap LevelPlayButton");
		dog = Flight.Playing();
		Play.Run("drag 640,300 970,300 0.3");
		bool padContent = false;
		Assert.True(Host.RunUntil(() => (padContent |= GameObject.Find("EndOfLevel_Chase(Clone)") != null) || Host.ActiveScene == "PupSelectScene", 45));
		Assert.False(padContent);
		Assert.False(GestureShapeEvent.gestureEventActive);
		Assert.False(new UserProfile(0).GetLevelScoreDataForPuppyForLevel(Puppy.Chase, 1).SpecialObjectCollected);
	}

	[Fact]
	public void AfterTheLastSpecialTheLevelSelectClosesAndTwoPupsDanceThenBackAndTouchReturn()
	{
		Flight.ToPupSelect();
		UserProfile profile = ApplicationModel.CurrentProfile;
		foreach (LevelScoreData level in profile.GetLevelScoreDataForPuppy(Puppy.Chase).Take(4))
		{
			level.SpecialObjectCollected = true;
			profile.SaveLevelData(level);
		}
		DogController dog = Flight.Start();
		Assert.Equal(4, ApplicationModel.currentLevel);
		Flight.RoundTheWall(dog);
		Flight.Trace();
		// The end-of-level screen counts five of five, and the complete animation plays.
		Assert.True(Host.RunUntil(() => Host.AudioPlayed.Contains("complete_dino"), 30));
		Assert.True(Flight.InOrder(Host.AudioPlayed, "payoff_2_chase", "global_number_1", "global_number_2", "global_number_3", "global_number_4", "global_number_5", "global_object_plural_2", "complete_dino"));
		Assert.NotNull(GameObject.Find("Complete"));
		Assert.Null(GameObject.Find("Incomplete"));

		// Pup select: the new achievement, the level select's reveal; then it closes and Chase dances with his neighbour.
		Assert.True(Host.RunUntil(() => Host.AudioPlayed.Contains("music_puppupboogie"), 40));
		Assert.Contains("completegame_chase", Host.AudioPlayed);
		Play.Run("wait 1");
		Assert.Null(GameObject.Find("LevelSelect(Clone)"));
		Assert.True(Flight.InState("Chase", "boogie"));
		Assert.True(Flight.InState("Marshall", "boogie"));
		Assert.Null(GameObject.Find("BackButton"));
		Play.Run("back", "wait 1");
		Assert.Equal("PupSelectScene", Host.ActiveScene);
		// After the dance: touch (a swipe to Marshall) and back (to profile select) work again.
		Assert.True(Host.RunUntil(() => GameObject.Find("BackButton") != null, 10));
		Play.Run("wait 2", "drag 1000,700 400,700 0.3", "wait 3");
		Assert.Contains("global_marshall", Host.AudioPlayed);
		Play.Run("back", "wait 2");
		Assert.Equal("ProfileSelectScene", Host.ActiveScene);
	}
}
