using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Which level tiles the level select of pup select lets the player pick.</summary>
public class LevelSelectTests
{
	/// <summary>Chase's level select, coming back to pup select with the specials of those levels collected.</summary>
	static LevelSelectButton[] Open(params int[] specialsCollected)
	{
		UserProfile profile = ApplicationModel.CurrentProfile;
		foreach (LevelScoreData data in profile.GetLevelScoreDataForPuppy(Puppy.Chase))
		{
			data.SpecialObjectCollected = specialsCollected.Contains(data.LevelNumber);
			profile.SaveLevelData(data);
		}
		SceneManager.GotoScene("PupSelectScene");
		Host.Run(0.5f);
		return Object.FindObjectOfType<LevelSelectController>().buttons;
	}

	static void Tap(string name)
	{
		Host.TouchDown(Player.ScreenPoint(name).Value);
		Host.Frame();
		Host.TouchUp();
		Host.Run(0.2f);
	}

	/// <summary>Open: can be tapped; the selected tile is shown but not tappable.</summary>
	static string States(LevelSelectButton[] buttons)
	{
		return string.Concat(buttons.Select(b => b.Selected ? "S" : b.InteractionEnabled ? "o" : "-"));
	}

	[Fact]
	public void LevelsAfterTheFirstWithoutItsSpecialAreLocked()
	{
		FreshGame.Start(1, Puppy.Chase);
		LevelSelectButton[] buttons = Open(0, 1);
		Assert.Equal("ooS--", States(buttons));
		Assert.Equal(2, ApplicationModel.currentLevel);
		Tap("Level5");
		Assert.Equal(2, ApplicationModel.currentLevel);
		Tap("Level1");
		Assert.Equal(0, ApplicationModel.currentLevel);
		Assert.Equal("Soo--", States(buttons));

		// A special collected beyond the first gap does not open its level.
		Assert.Equal("oS---", States(Open(0, 2)));
		Assert.Equal(1, ApplicationModel.currentLevel);
		Assert.Equal("S----", States(Open()));
		// All five: every level open, the last selected.
		Assert.Equal("ooooS", States(Open(0, 1, 2, 3, 4)));
		Assert.Equal(4, ApplicationModel.currentLevel);
	}
}
