/// <summary>A fresh start for the rule tests (Play.Reset), with a current profile, pup and level as they need.</summary>
static class FreshGame
{
	/// <summary>Resets everything; with a slot, that profile is created and current, on the given pup and level.</summary>
	public static UserProfile Start(int slot = 0, Puppy pup = Puppy.Chase, int level = 0)
	{
		Play.Reset();
		ApplicationModel.CurrentProfile = slot > 0 ? new UserProfile(slot) : null;
		ApplicationModel.CurrentPup = pup;
		ApplicationModel.currentLevel = level;
		return ApplicationModel.CurrentProfile;
	}
}
