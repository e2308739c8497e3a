using UnityEngine;

/// <summary>
/// A fresh start for the rule tests: the engine reset with the example's scenes and prefabs, an empty database
/// and none of ApplicationModel's static state left over from an earlier test.
/// </summary>
static class FreshGame
{
	/// <summary>Resets everything; with a slot, that profile is created and current, on the given pup and level.</summary>
	public static UserProfile Start(int slot = 0, Puppy pup = Puppy.Chase, int level = 0)
	{
		Player.Start("test-data");
		ApplicationModel.CurrentProfile = slot > 0 ? new UserProfile(slot) : null;
		ApplicationModel.CurrentPup = pup;
		ApplicationModel.currentLevel = level;
		ApplicationModel.Score = 0;
		ApplicationModel.ClearLevelProgress();
		ApplicationModel.ClearAchievementProgress();
		_ = ApplicationModel.ShowProgressOnLevelSelectScreen;
		_ = ApplicationModel.PupSelectToGameTransitionObject;
		return ApplicationModel.CurrentProfile;
	}
}
