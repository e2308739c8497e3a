/*
 * Wipes saved data at startup and drives ApplicationModel.SaveProgress with scripted results to
 * exercise the badge, special and achievement logic, logging what it reports. Each helper sets
 * CurrentPup and currentLevel before saving, because SaveProgress reads both statics.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class DataTest : MonoBehaviour {

	public AchievementTargets achievementTargets;

	public PupLevelBadgeDataAsset allBadgeData;

	private UserProfile userProfile;

	
	
	public void Awake() {
		GameData.ClearGameData();
		// The new profile reuses the current profile's id after the data is cleared, so
		// CurrentProfile must already be set when Awake runs.
		ApplicationModel.CurrentProfile = new UserProfile(ApplicationModel.CurrentProfile.Id);
		TestAchievement(Puppy.Marshall, 0, 25, true, true);
	}

	private void CompleteAllBadges(Puppy puppy) {
		
		// Complete ALL badges
		ApplicationModel.CurrentPup = puppy;
		PupLevelBadgeData pupBadges = allBadgeData.GetBadgeDataForPup(puppy);
		for (int i=0;i<5;i++) {
			ApplicationModel.currentLevel = i;
			// Level i gets its first i+1 badges, so five levels save 1+2+3+4+5 = 15 badges, the
			// count AllBadgesCollected requires.
			List<BadgeCollectableType> badgesCollected = pupBadges.levelBadges.Take(i+1).ToList();
			ApplicationModel.SaveProgress(badgesCollected);
		}
		
	}

	private void CompleteAllSpecials(Puppy puppy) {


		ApplicationModel.CurrentPup = puppy;
		for (int i=0;i<5;i++) {
			ApplicationModel.currentLevel = i;

			ApplicationModel.SaveProgress(null, true);

		}
	}
	// Achievements
	
	private void TestAchievement(Puppy pup, int level, int score, bool allBadgesCollected, bool allSpecialsCollected) {
		ApplicationModel.currentLevel = level;
		ApplicationModel.Score = score;
		if (allBadgesCollected) {
			CompleteAllBadges(pup);
		}

		if (allSpecialsCollected) {
			CompleteAllSpecials(pup);
		}

		// The helpers move the current level, so the level passed in is set again.
		ApplicationModel.currentLevel = level;
		// Only this call passes targets, so achievements are checked once, after the helper saves.
		ApplicationModel.SaveProgress(null, false, false, achievementTargets.achievementTargets);

		// CachedProgress is null when this save added no new badge or special.
		LevelProgress levelProgress = ApplicationModel.CachedProgress;
		if (levelProgress != null) {

			Debug.Log(levelProgress.ToString());
		}
	}

	private void TestAllBadges(Puppy pup) {

		ApplicationModel.CurrentPup = pup;

		Debug.Log(ApplicationModel.AllBadgesCollected(pup));

		CompleteAllBadges(pup);

		Debug.Log(ApplicationModel.AllBadgesCollected(pup));


	}

	private void TestAllSpecials(Puppy pup) {

		Debug.Log("All Specials Completed : " + ApplicationModel.AllSpecialsCollected(pup));
		
		CompleteAllSpecials(pup);

		Debug.Log("All Specials Completed : " + ApplicationModel.AllSpecialsCollected(pup));

		
	}
}
