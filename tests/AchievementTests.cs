using Xunit;

public class AchievementTests
{
	static Achievement Result(int score, bool goldenBone = false, bool allBadges = false, bool allSpecials = false)
	{
		return new Achievement { score = score, goldenBoneCollected = goldenBone, allBadgesCollected = allBadges, allSpecialsCollected = allSpecials };
	}

	[Fact]
	public void ScoreTargetIsMetFromItsValueUpAndANegativeTargetIgnoresTheScore()
	{
		Achievement twenty = Result(20);
		Assert.False(Result(19).achieves(twenty));
		Assert.True(Result(20).achieves(twenty));
		Assert.True(Result(55).achieves(twenty));
		// Flags the target leaves false are not required, flags the result has extra do not hurt.
		Assert.True(Result(20, true, true, true).achieves(twenty));
		// -1: a flag-only target, met with no score at all.
		Assert.True(Result(0, goldenBone: true).achieves(Result(-1, goldenBone: true)));
	}

	[Fact]
	public void EachFlagTheTargetSetsIsRequiredAlongWithTheScore()
	{
		Achievement golden = Result(-1, goldenBone: true), badges = Result(-1, allBadges: true), specials = Result(-1, allSpecials: true);
		Achievement everythingButGolden = Result(100, false, true, true);
		Assert.False(everythingButGolden.achieves(golden));
		Assert.False(Result(100, true, false, true).achieves(badges));
		Assert.False(Result(100, true, true, false).achieves(specials));
		Assert.True(Result(0, goldenBone: true).achieves(golden));
		Assert.True(Result(0, allBadges: true).achieves(badges));
		Assert.True(Result(0, allSpecials: true).achieves(specials));
		// A target with a score and a flag needs both.
		Achievement goldenForty = Result(40, goldenBone: true);
		Assert.False(Result(39, goldenBone: true).achieves(goldenForty));
		Assert.False(Result(40).achieves(goldenForty));
		Assert.True(Result(40, goldenBone: true).achieves(goldenForty));
	}
}
