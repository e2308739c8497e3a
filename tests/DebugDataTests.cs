using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The debug tools: pup select's debug-data button and the DataTest component.</summary>
public class DebugDataTests : GameTest
{
	[Fact]
	public void TheDebugButtonAndDataTestWipeTheDatabaseThenFillTheCurrentProfile()
	{
		Flight.ToPupSelect();
		new UserProfile(2).AddAchievementForPup(Puppy.Zuma, 4);
		Play.Run("tap DebugDataButton");
		// Another slot's data is gone; every pup of the current one has levels 1 to 4 done with 1 to 4 badges.
		Assert.False(UserProfile.ProfileExists(2));
		UserProfile profile = new UserProfile(0);
		foreach (Puppy pup in GameBuild.Pups)
		{
			List<LevelScoreData> levels = profile.GetLevelScoreDataForPuppy(pup);
			Assert.Equal(new[] { true, true, true, true, false }, levels.Select(l => l.SpecialObjectCollected));
			Assert.Equal(new[] { 1, 2, 3, 4, 0 }, levels.Select(l => profile.GetBadgesForLevel(l).Count));
		}
		Assert.Equal(0, GameData.DB.Table<AchievementData>().Count());

		// DataTest's scene: wiped again, then Marshall has every badge and special, and the achievements they and his
		// score of 25 earn (both score targets).
		Host.LoadScene("DataTestScene");
		Host.Frame();
		profile = new UserProfile(0);
		Assert.All(profile.GetLevelScoreDataForPuppy(Puppy.Marshall), l => Assert.True(l.SpecialObjectCollected));
		Assert.Equal(15, profile.GetLevelScoreDataForPuppy(Puppy.Marshall).Sum(l => profile.GetBadgesForLevel(l).Count));
		Assert.Equal(new[] { 0, 1, 3, 4 }, profile.GetAchievementIndexesForPup(Puppy.Marshall).OrderBy(i => i));
		Assert.All(profile.GetLevelScoreDataForPuppy(Puppy.Chase), l => Assert.False(l.SpecialObjectCollected));
		Assert.Equal(15, GameData.DB.Table<BadgeData>().Count());
	}
}
