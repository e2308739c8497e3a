/*
 * Walks through the menus to check that one PersistentMenuMusic instance outlives scene changes,
 * starts its clip only once, and fades out and is destroyed on returning to the title or starting
 * a level.
 */
using UnityEngine;
using Xunit;

public class MenuMusicTests : GameTest
{
	[Fact]
	public void MusicIsKeptAcrossMenusAndFadesOnTheTitle()
	{
		Play.Start("wait 2", "tap PlayButton", "wait 2");
		PersistentMenuMusic music = PersistentMenuMusic.Instance;
		Assert.NotNull(music);
		Play.Run("tap PrivacyButton", "tap EulaButton", "wait 2", "back", "wait 2");
		Assert.Equal("ProfileSelectScene", Host.ActiveScene);
		Assert.Same(music, PersistentMenuMusic.Instance);
		Assert.Single(Object.FindObjectsOfType<PersistentMenuMusic>());
		// Exactly one start of the clip, despite the three scene changes above.
		Assert.Single(Host.AudioPlayed, "menu_music");
		Play.Run("back");
		Assert.True(Host.RunUntil(() => Host.ActiveScene == "TitleScene", 2));
		Play.Run("wait 0.1");
		// Strictly between silent and full 0.1 s after reaching the title, so it is mid-fade; 0.5
		// s later the instance is gone.
		Assert.InRange(PersistentMenuMusic.GetVolume(), 0.01f, 0.99f);
		Play.Run("wait 0.5");
		Assert.Null(PersistentMenuMusic.Instance);
		Assert.Empty(Object.FindObjectsOfType<PersistentMenuMusic>());
	}

	[Fact]
	public void MusicCarriesIntoPupSelectAndFadesWhenALevelStarts()
	{
		Play.Start();
		ApplicationModel.CurrentProfile = new UserProfile(0);
		Play.Run("wait 2", "tap PlayButton", "wait 2", "tap ProfileButton1", "wait 1");
		PersistentMenuMusic music = PersistentMenuMusic.Instance;
		Play.Run("tap PlayButton", "wait 25");
		Assert.Equal("PupSelectScene", Host.ActiveScene);
		Assert.Same(music, PersistentMenuMusic.Instance);
		Assert.Single(Host.AudioPlayed, "menu_music");
		Play.Run("tap Chase", "wait 6", "tap LevelPlayButton");
		Assert.True(Host.RunUntil(() => Host.ActiveScene == "GameScene", 20));
		Play.Run("wait 1");
		Assert.Null(PersistentMenuMusic.Instance);
	}
}
