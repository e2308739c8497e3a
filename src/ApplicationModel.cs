using UnityEngine;
using System; 
using System.Collections.Generic; 
using System.Linq;

public class ApplicationModel {
	
	public static UserProfile CurrentProfile { get; set; }

	public static System.Action<int> OnScoreChangedEvent = (a) => {};
	
	public static int currentLevel = 0;
	private static int score = 0;
	private static Puppy currentPup = Puppy.NONE;
	private static LevelProgress levelProgress = null;
	private static List<int> achievementProgress = new List<int>();
	private static bool showProgressOnLevelSelectScreen = false;
	private static PupSelectToGameTransition pupSelectToGameTransitionObject = null;

	public static int Score {
		get { 
			return score;
		}
		set {
			score = value;
			OnScoreChangedEvent(score);
		}
	}

	public static Puppy CurrentPup { 
		get {
			return currentPup;
		}
		set {
			Debug.Log("Setting CurrentPup : " + value);
			currentPup = value;
		}
	}

	public static Puppy CurrentPartnerPup {
		get {

			switch (CurrentPup) {
				case Puppy.Chase: 
					return Puppy.Rocky;						
				case Puppy.Rocky:
					return Puppy.Chase;
				case Puppy.Marshall:
					return Puppy.Rubble;					
				case Puppy.Rubble:
					return Puppy.Marshall;
				case Puppy.Skye:
					return Puppy.Zuma;						
				case Puppy.Zuma:
					return Puppy.Skye;
				default:
					return Puppy.NONE;

			}
		}
	}

	public static LevelEnvironment CurrentEnvironment {
		get {
			switch (CurrentPup) {

				case Puppy.Skye:
				case Puppy.Zuma:
					return LevelEnvironment.SNOWY;
				case Puppy.Marshall:
				case Puppy.Rubble:
					return LevelEnvironment.VOLCANO;
				case Puppy.Chase:
				case Puppy.Rocky:
					return LevelEnvironment.DESERT;
			}
			return LevelEnvironment.SNOWY;

		}
	}

	public static string LevelTitle {
		get {
			switch (CurrentEnvironment) {
				
				case LevelEnvironment.SNOWY:
					return "Snowy Mountain";
				case LevelEnvironment.DESERT:
					return "Rocky Canyon";
				case LevelEnvironment.VOLCANO:
					return "Volcano Island";
			}
			return "Level Unknown";
			
		}
	}

	public static LevelProgress CachedProgress {
		get {
			return levelProgress;
		}
	}

	public static void ClearLevelProgress() {
		levelProgress = null;
	}

	public static List<int> AchievementProgress {
		get {
			return achievementProgress;
		}
	}

	public static void ClearAchievementProgress() {
		achievementProgress = new List<int>();
	}

	public static bool ShowProgressOnLevelSelectScreen {
		get {
			bool retVal = showProgressOnLevelSelectScreen;
			showProgressOnLevelSelectScreen = false;
			return retVal;
		}
	}

	public static void SaveProgress(List<BadgeCollectableType> badgesCollected, bool specialLevelObjectCollected = false, bool goldenBoneCollected = false, Achievement[] achievementTargets = null) {
		Debug.Log("SaveProgress : " + ApplicationModel.CurrentPup);

		LevelScoreData levelScoreData = ApplicationModel.CurrentProfile.GetLevelScoreDataForPuppyForLevel(ApplicationModel.CurrentPup, ApplicationModel.currentLevel);

		// Save Badge Progress

		// Create a new LevelProgress object
		levelProgress = new LevelProgress();

		if (badgesCollected != null) {
			// First save all of the new badges to the persistent data manager
			List<BadgeData> currentBadges = ApplicationModel.CurrentProfile.GetBadgesForLevel(levelScoreData);
			foreach (BadgeCollectableType badgeType in badgesCollected) {
				bool badgeAlreadyCollected = false;
				foreach (BadgeData currentBadge in currentBadges) {
					if (currentBadge.Matches(badgeType)) {
						badgeAlreadyCollected = true;
						break;
					}
				}
				
				if (!badgeAlreadyCollected) {
					#if UNITY_EDITOR
					Debug.Log("Saving a new Badge : level " + currentLevel + " : " + badgeType);
					#endif
					// Push the new badge into the levelProgress var
					levelProgress.AddBadge(badgeType);
					ApplicationModel.CurrentProfile.AddBadgeToLevel(levelScoreData, badgeType);
				}
			}
		}


		#if UNITY_EDITOR
		Debug.Log("Saving SpecialObjectCollected : " + specialLevelObjectCollected);
		#endif
		if (specialLevelObjectCollected && !levelScoreData.SpecialObjectCollected) {
			levelProgress.SpecialObjectCollected = true;
			levelScoreData.SpecialObjectCollected = true;
			ApplicationModel.CurrentProfile.SaveLevelData(levelScoreData);
		}
			

		// Check for new Achievements
		if (achievementTargets != null) {
			#if UNITY_EDITOR
			Debug.Log("Checking for new achievements");
			#endif
			// Clear out the Achievement State
			ApplicationModel.ClearAchievementProgress();

			List<int> currentAchievements = ApplicationModel.CurrentProfile.GetAchievementIndexesForPup(ApplicationModel.CurrentPup);
			
			// Generate the target Achievement
			Achievement currentLevelAchievement = new Achievement {score = ApplicationModel.score, allBadgesCollected = ApplicationModel.AllBadgesCollected(ApplicationModel.currentPup), allSpecialsCollected = ApplicationModel.AllSpecialsCollected(ApplicationModel.currentPup), goldenBoneCollected = goldenBoneCollected};
			
			for (int i = 0; i < achievementTargets.Length; i++) {

				if (!currentAchievements.Contains(i) && currentLevelAchievement.achieves(achievementTargets[i])) {
					#if UNITY_EDITOR
					Debug.Log("New Achievement : " + i);
					#endif
					ApplicationModel.achievementProgress.Add(i);
					ApplicationModel.CurrentProfile.AddAchievementForPup(ApplicationModel.currentPup, i);
				}

			}
			
		
		}
		// Clear Badge Progress
		if (!levelProgress.HasProgress) {
			ApplicationModel.ClearLevelProgress();
		}

		ApplicationModel.showProgressOnLevelSelectScreen = true;

	}


	public static bool AllBadgesCollected(Puppy pup) {
		int badgesCollected = 0;
		List<LevelScoreData> levelScores = ApplicationModel.CurrentProfile.GetLevelScoreDataForPuppy(pup);
		foreach (LevelScoreData lsd in levelScores) {
			List<BadgeData> badgesForLevel = ApplicationModel.CurrentProfile.GetBadgesForLevel(lsd);
			badgesCollected += badgesForLevel.Count;
		}

		return (badgesCollected >= 15);
	}

	public static bool AllSpecialsCollected(Puppy pup) {

		List<LevelScoreData> levelScores = ApplicationModel.CurrentProfile.GetLevelScoreDataForPuppy(pup);
		foreach (LevelScoreData lsd in levelScores) {
			if (!lsd.SpecialObjectCollected) {
				return false;
			}
		}
		return true;
	}

	public static int SpecialsCollected(Puppy pup) {
		List<LevelScoreData> levelScores = ApplicationModel.CurrentProfile.GetLevelScoreDataForPuppy(pup);
		int count = 0;
		foreach (LevelScoreData lsd in levelScores) {
			if (lsd.SpecialObjectCollected) {
				count++;
			}
		}
		return count;
	}

	// Used to transition between the two scenes
	public static PupSelectToGameTransition PupSelectToGameTransitionObject {
		get {
			PupSelectToGameTransition retVal = pupSelectToGameTransitionObject;
			pupSelectToGameTransitionObject = null;
			return retVal;
		} set {
			pupSelectToGameTransitionObject = value;
		}
	}
}

public class LevelProgress {

	public bool SpecialObjectCollected = false;

	public List<BadgeCollectableType> NewBadgesCollected = new List<BadgeCollectableType>();

	public void AddBadge(BadgeCollectableType badgeType) {
		if (!NewBadgesCollected.Contains(badgeType)) {
			NewBadgesCollected.Add(badgeType);
		}
	}

	public bool HasProgress {
		get {
			return SpecialObjectCollected || NewBadgesCollected.Count > 0;
		}
	}

	public override string ToString ()
	{
		string output =  "LevelProgress:";
		output += "\n    ";
		output += "Badges Collected : " + NewBadgesCollected.Count;
		output += "\n    ";
		output += "Special Object : " + SpecialObjectCollected;
		return output;
	}
}
