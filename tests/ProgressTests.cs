/*
 * Checks what the save game holds in the SQLite file. FreshGame.Start makes a profile and sets pup
 * and level, and ApplicationModel.SaveProgress records a finished level's badges, special and
 * achievements. The tests read the result back through UserProfile queries and raw table counts.
 * After a save, CachedProgress holds what it newly added, or is null when nothing was new, and
 * AchievementProgress lists the achievement indexes the save newly earned. Saved reads the badge
 * types stored for one pup and level by first finding that level's score row.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The saved game: profiles in the real SQLite file and what a finished level saves into them.</summary>
public class ProgressTests
{
	static List<BadgeCollectableType> Badges(params BadgeCollectableType[] types) => types.ToList();

	static List<BadgeCollectableType> Saved(UserProfile profile, Puppy pup, int level)
	{
		return profile.GetBadgesForLevel(profile.GetLevelScoreDataForPuppyForLevel(pup, level)).Select(b => b.GetBadgeCollectableType()).ToList();
	}

	[Fact]
	public void ANewProfileHasFiveOpenLevelsPerPupAndIsLoadedNotRecreatedLater()
	{
		UserProfile profile = FreshGame.Start(1);
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Host.PersistentDataPath, "GameData.sqlite")));
		Assert.True(UserProfile.ProfileExists(1));
		Assert.False(UserProfile.ProfileExists(2));
		Assert.True(profile.FirstPlay && profile.IntroFirstPlay);
		foreach (Puppy pup in GameBuild.Pups)
		{
			List<LevelScoreData> levels = profile.GetLevelScoreDataForPuppy(pup);
			Assert.Equal(new[] { 0, 1, 2, 3, 4 }, levels.Select(l => l.LevelNumber));
			Assert.All(levels, l => Assert.False(l.SpecialObjectCollected));
			Assert.All(levels, l => Assert.Empty(profile.GetBadgesForLevel(l)));
		}
		// The first-play flag is written at once; opening the slot again loads that row, adds no rows.
		profile.FirstPlay = false;
		UserProfile again = new UserProfile(1);
		Assert.False(again.FirstPlay);
		Assert.True(again.IntroFirstPlay);
		Assert.Equal(1, GameData.DB.Table<UProfile>().Count());
		// Thirty rows are this one profile's five levels for each of its six pups; opening it
		// again must not add another set.
		Assert.Equal(30, GameData.DB.Table<LevelScoreData>().Count());
	}

	[Fact]
	public void ClearingAProfileRemovesAllItsRowsAndLeavesTheOtherSlot()
	{
		UserProfile first = FreshGame.Start(1, Puppy.Rocky, 2);
		ApplicationModel.Score = 50;
		// This save writes Spin and BarrelRoll for profile 1; with profile 2's Loop added below,
		// that makes the three BadgeData rows counted.
		ApplicationModel.SaveProgress(Badges(BadgeCollectableType.Spin, BadgeCollectableType.BarrelRoll), true, true, Resources.Load<AchievementTargets>(GameScenes.AchievementTargetsPath).achievementTargets);
		UserProfile second = new UserProfile(2);
		second.AddBadgeToLevel(second.GetLevelScoreDataForPuppyForLevel(Puppy.Rocky, 2), BadgeCollectableType.Loop);
		// Profile 2's achievement 0 is the only AchievementData row left after profile 1 is
		// cleared.
		second.AddAchievementForPup(Puppy.Rocky, 0);
		Assert.Equal(3, GameData.DB.Table<BadgeData>().Count());

		first.ClearData();
		Assert.False(UserProfile.ProfileExists(1));
		Assert.True(UserProfile.ProfileExists(2));
		Assert.Equal(6, GameData.DB.Table<PuppyScoreData>().Count());
		Assert.Equal(30, GameData.DB.Table<LevelScoreData>().Count());
		Assert.Equal(new[] { BadgeCollectableType.Loop }, GameData.DB.Table<BadgeData>().ToList().Select(b => b.GetBadgeCollectableType()));
		Assert.Equal(new[] { 0 }, GameData.DB.Table<AchievementData>().ToList().Select(a => a.AchievementId));
		// The slot can be made again, empty.
		UserProfile fresh = new UserProfile(1);
		Assert.Empty(Saved(fresh, Puppy.Rocky, 2));
		Assert.Empty(fresh.GetAchievementIndexesForPup(Puppy.Rocky));
	}

	[Fact]
	public void OnlyBadgesNotYetSavedForThatLevelAreAddedAndReported()
	{
		UserProfile profile = FreshGame.Start(1, Puppy.Chase, 2);
		ApplicationModel.SaveProgress(Badges(BadgeCollectableType.BarrelRoll));
		Assert.Equal(new[] { BadgeCollectableType.BarrelRoll }, ApplicationModel.CachedProgress.NewBadgesCollected);
		Assert.True(ApplicationModel.ShowProgressOnLevelSelectScreen);

		// BarrelRoll is already stored for this pup and level, so only Loop is reported as new,
		// yet both stay saved once each.
		ApplicationModel.SaveProgress(Badges(BadgeCollectableType.BarrelRoll, BadgeCollectableType.Loop));
		Assert.Equal(new[] { BadgeCollectableType.Loop }, ApplicationModel.CachedProgress.NewBadgesCollected);
		Assert.Equal(new[] { BadgeCollectableType.BarrelRoll, BadgeCollectableType.Loop }, Saved(profile, Puppy.Chase, 2));

		// Nothing new: nothing saved twice, and no progress to reveal.
		ApplicationModel.SaveProgress(Badges(BadgeCollectableType.Loop, BadgeCollectableType.BarrelRoll));
		Assert.Null(ApplicationModel.CachedProgress);
		Assert.Equal(2, Saved(profile, Puppy.Chase, 2).Count);

		// The same badge on another level or for another pup is new there.
		ApplicationModel.currentLevel = 3;
		ApplicationModel.SaveProgress(Badges(BadgeCollectableType.Loop));
		ApplicationModel.CurrentPup = Puppy.Zuma;
		ApplicationModel.SaveProgress(Badges(BadgeCollectableType.Loop));
		Assert.Equal(new[] { BadgeCollectableType.Loop }, ApplicationModel.CachedProgress.NewBadgesCollected);
		Assert.Equal(new[] { BadgeCollectableType.Loop }, Saved(profile, Puppy.Chase, 3));
		Assert.Equal(new[] { BadgeCollectableType.Loop }, Saved(profile, Puppy.Zuma, 3));
		Assert.Empty(Saved(profile, Puppy.Zuma, 2));
	}

	[Fact]
	public void TheSpecialIsSavedAndReportedOnlyTheFirstTime()
	{
		UserProfile profile = FreshGame.Start(1, Puppy.Skye, 1);
		ApplicationModel.SaveProgress(null, true);
		Assert.True(ApplicationModel.CachedProgress.SpecialObjectCollected);
		// A second UserProfile on slot 1 reads from the database, which shows the special was
		// written, not just held in memory.
		Assert.True(new UserProfile(1).GetLevelScoreDataForPuppyForLevel(Puppy.Skye, 1).SpecialObjectCollected);
		Assert.Equal(1, ApplicationModel.SpecialsCollected(Puppy.Skye));

		ApplicationModel.SaveProgress(null, true);
		Assert.Null(ApplicationModel.CachedProgress);
		// A later run without it does not take it away.
		ApplicationModel.SaveProgress(null, false);
		Assert.True(profile.GetLevelScoreDataForPuppyForLevel(Puppy.Skye, 1).SpecialObjectCollected);
		Assert.Equal(1, ApplicationModel.SpecialsCollected(Puppy.Skye));
		Assert.Equal(0, ApplicationModel.SpecialsCollected(Puppy.Zuma));
	}

	[Fact]
	public void EachAchievementIsEarnedOncePerPup()
	{
		UserProfile profile = FreshGame.Start(1, Puppy.Marshall, 0);
		Achievement[] targets = Resources.Load<AchievementTargets>(GameScenes.AchievementTargetsPath).achievementTargets;
		ApplicationModel.Score = 17;
		ApplicationModel.SaveProgress(Badges(BadgeCollectableType.Loop), true, false, targets);
		Assert.Equal(new[] { 0 }, ApplicationModel.AchievementProgress);

		ApplicationModel.Score = 18;
		// Achievement 0 was earned by the first save, so this one reports only the two newly
		// reached. Which index each score or flag reaches comes from the loaded targets.
		ApplicationModel.SaveProgress(Badges(BadgeCollectableType.Loop), false, true, targets);
		Assert.Equal(new[] { 1, 2 }, ApplicationModel.AchievementProgress);

		// Every target here is already held, so nothing is reported, and the pup keeps exactly
		// indexes 0, 1 and 2.
		ApplicationModel.SaveProgress(Badges(BadgeCollectableType.Loop), true, true, targets);
		Assert.Empty(ApplicationModel.AchievementProgress);
		Assert.Equal(new[] { 0, 1, 2 }, profile.GetAchievementIndexesForPup(Puppy.Marshall).OrderBy(i => i));

		// Another pup earns its own.
		ApplicationModel.CurrentPup = Puppy.Rubble;
		ApplicationModel.Score = 10;
		// Rubble holds no achievements yet, so this save still earns index 0 for him.
		ApplicationModel.SaveProgress(null, false, false, targets);
		Assert.Equal(new[] { 0 }, ApplicationModel.AchievementProgress);
	}

	[Fact]
	public void AllSpecialsAndAllBadgesAchievementsNeedTheWholePupsProgress()
	{
		FreshGame.Start(1, Puppy.Chase, 0);
		// Target 0 needs every special of the pup and target 1 every badge, so AchievementProgress
		// reports the index of whichever target a save completes.
		Achievement[] targets = { new Achievement { score = -1, allSpecialsCollected = true }, new Achievement { score = -1, allBadgesCollected = true } };
		BadgeCollectableType[] chase = Resources.Load<PupLevelBadgeDataAsset>(GameScenes.BadgeDataPath).GetBadgeDataForPup(Puppy.Chase).levelBadges;
		for (int level = 0; level < 4; level++)
		{
			ApplicationModel.currentLevel = level;
			// Level n saves the first n + 1 of Chase's level badges and its special, so neither
			// target is complete before the last level.
			ApplicationModel.SaveProgress(chase.Take(level + 1).ToList(), true, false, targets);
			Assert.Empty(ApplicationModel.AchievementProgress);
		}
		// Four levels: 1 + 2 + 3 + 4 = 10 badges, 4 specials. The last level brings 15 and 5.
		ApplicationModel.currentLevel = 4;
		ApplicationModel.SaveProgress(chase.ToList(), false, false, targets);
		Assert.Equal(new[] { 1 }, ApplicationModel.AchievementProgress);
		// The last level's special completes the specials target; the badges target, already held,
		// is not reported again.
		ApplicationModel.SaveProgress(null, true, false, targets);
		Assert.Equal(new[] { 0 }, ApplicationModel.AchievementProgress);
		Assert.True(ApplicationModel.AllSpecialsCollected(Puppy.Chase));
		Assert.False(ApplicationModel.AllSpecialsCollected(Puppy.Skye));
	}
}
