/*
 * Walks from the title to profile select and checks that the three slots create, load and delete
 * profiles in the database. It also checks which idle voice prompt the slots pick. Rows counts a
 * table's rows, Sprite reads the sprite name a slot button shows, and ToProfiles prefixes a script
 * with the steps that reach the screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ProfileTests : GameTest
{
	static int Rows<T>() where T : new() => GameData.DB.Table<T>().Count();

	static string Sprite(string slot) => GameObject.Find(slot).GetComponent<tk2dSprite>().CurrentSprite.name;

	static void ToProfiles(params string[] script)
	{
		Play.Run(new[] { "wait 2", "tap PlayButton", "wait 2" }.Concat(script).ToArray());
	}

	[Fact]
	public void SlotsCreateLoadAndDeleteProfilesInTheDatabase()
	{
		Play.StartRealTime();
		// Slot buttons map to profile ids from zero, so profile 1 is made in advance to fill the
		// second button.
		new UserProfile(1);
		ToProfiles("tap ProfileButton1");
		Assert.Equal(new[] { "profile_empty", "profile_full", "profile_empty" }, new[] { "ProfileButton1", "ProfileButton2", "ProfileButton3" }.Select(Sprite));
		Assert.NotNull(GameObject.Find("CreatePopup"));
		Play.Run("tap CreateNoButton", "wait 1");
		Assert.Null(GameObject.Find("CreatePopup"));
		Assert.False(UserProfile.ProfileExists(0));
		Play.Run("tap ProfileButton1", "tap CreateYesButton", "wait 2");
		Assert.Equal(0, ApplicationModel.CurrentProfile.Id);
		// Each profile brings one UProfile row, six PuppyScoreData rows and thirty LevelScoreData
		// rows. Two profiles give 2, 12 and 60, and deleting one leaves 1, 6 and 30.
		Assert.Equal(2, Rows<UProfile>());
		Assert.Equal(12, Rows<PuppyScoreData>());
		Assert.Equal(60, Rows<LevelScoreData>());
		Assert.Equal("profile_full", Sprite("ProfileButton1"));

		Play.Run("tap ProfileButton2", "wait 1");
		Assert.Equal(1, ApplicationModel.CurrentProfile.Id);
		Play.Run("tap DeleteButton", "tap DeleteNoButton", "wait 1");
		Assert.Null(GameObject.Find("DeletePopup"));
		Assert.True(UserProfile.ProfileExists(1));
		Play.Run("tap DeleteButton", "tap DeleteYesButton", "wait 2");
		Assert.False(UserProfile.ProfileExists(1));
		Assert.Null(ApplicationModel.CurrentProfile);
		Assert.Equal(1, Rows<UProfile>());
		Assert.Equal(6, Rows<PuppyScoreData>());
		Assert.Equal(30, Rows<LevelScoreData>());
		Assert.Equal("profile_empty", Sprite("ProfileButton2"));
		Assert.Null(GameObject.Find("PlayButton"));

		Play.Run("tap ProfileButton1", "wait 0.5", "tap PlayButton", "wait 3");
		Assert.Equal("PupSelectScene", Host.ActiveScene);
	}

	[Fact]
	public void IdlePromptFollowsTheSlotsAndThePrivacyOverlayHoldsIt()
	{
		Play.Start();
		ToProfiles("tap PrivacyButton", "wait 12");
		Assert.NotNull(GameObject.Find("PrivacyOverlay"));
		Assert.DoesNotContain("profile_timeout_create", Host.AudioPlayed);
		// The idle prompt plays only once the overlay is closed. With every slot empty it is the
		// create prompt; with all three filled, as below, it is the select one.
		Play.Run("back", "wait 12");
		Assert.Null(GameObject.Find("PrivacyOverlay"));
		Assert.Contains("profile_timeout_create", Host.AudioPlayed);
		Assert.DoesNotContain("profile_timeout_select", Host.AudioPlayed);

		Play.Start();
		for (int slot = 0; slot < 3; slot++)
			new UserProfile(slot);
		ToProfiles("wait 12");
		Assert.Contains("profile_timeout_select", Host.AudioPlayed);
		Assert.DoesNotContain("profile_timeout_create", Host.AudioPlayed);
	}
}
