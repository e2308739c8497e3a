/*
 * Builds the pup pad's prefabs, the per-pup end-of-level screens and the air patroller intro.
 * Register records each builder under its path on the UI layer. Each builder adds a controller
 * component to the prefab's root and fills its fields with children made by the Build and
 * GameBuild helpers. LevelSelect and Achievements share the same title, background and panel set
 * from Screen. The buttons hold no controller reference; each click looks the controller up
 * through GameScenes.Call.
 */
using System;
using UnityEngine;

/// <summary>
/// The pup pad's content prefabs (level select, achievements, the end-of-level / level intro screen of each pup)
/// and the air patroller intro of pup select. All are UI-layer objects; their buttons find their screen at run time.
/// </summary>
public static class PrefabsPupPad
{
	/// <summary>
	/// These are the keys under which Register records the builders. The end-of-level paths have no
	/// constant because they are built per pup.
	/// </summary>
	public const string LevelSelectPath = "PupPad/LevelSelect";
	public const string AchievementsPath = "PupPad/Achievements";
	public const string AirPatrollerIntroPath = "Prefabs/AirPatrollerIntro";

	public static void Register()
	{
		GameBuild.Prefab(LevelSelectPath, LevelSelect, Build.UILayer);
		GameBuild.Prefab(AchievementsPath, Achievements, Build.UILayer);
		// Each pup gets its own path, "PupPad/EndOfLevel_" followed by the pup's name. The foreach
		// variable is fresh on every iteration, so each lambda keeps its own pup.
		foreach (Puppy pup in GameBuild.Pups)
			GameBuild.Prefab("PupPad/EndOfLevel_" + pup, go => EndOfLevel(go, pup), Build.UILayer);
		GameBuild.Prefab(AirPatrollerIntroPath, AirPatrollerIntro, Build.UILayer);
	}

	public static BadgeTypeTextureVO[] BadgeTextures()
	{
		// One entry per badge type, in the order of GameBuild.BadgeTypes. The texture is "badge_"
		// plus the lowercased type name.
		return Array.ConvertAll(GameBuild.BadgeTypes, type => new BadgeTypeTextureVO { badgeType = type, texture = "badge_" + type.ToString().ToLower() });
	}

	/// <summary>Title, background and panels of a PupPadScreen.</summary>
	static void Screen(PupPadScreen screen)
	{
		// The z values stack the layers front to back: title at -0.1, title panel at 0, background
		// panel at 0.5 and background at 1. The title and its panel share y 3.5.
		TextMesh title = Build.Text("Title", string.Empty, screen.transform, new Vector3(0, 3.5f, -0.1f));
		screen.titleMesh = title.gameObject.AddComponent<TextMeshHelper>();
		screen.background = Build.Add<MeshRenderer>("Background", screen.transform, new Vector3(0, 0, 1));
		screen.backgroundPanel = GameBuild.Sprite("BackgroundPanel", screen.transform, new Vector3(0, 0, 0.5f), "choose_level_bg");
		screen.titlePanel = GameBuild.Sprite("TitlePanel", screen.transform, new Vector3(0, 3.5f, 0), "choose_level_title");
	}

	/// <summary>Five level tiles, the pup portrait, play, back and forward (achievements) buttons.</summary>
	static void LevelSelect(GameObject go)
	{
		LevelSelectController select = go.AddComponent<LevelSelectController>();
		Screen(select);
		select.badgeData = GameBuild.Data<PupLevelBadgeDataAsset>(GameScenes.BadgeDataPath);
		select.badgeTexturesByType = BadgeTextures();
		// For each pup the texture is its lowercased name plus "_special", so a pup named X maps
		// to "x_special".
		select.specialObjectTexturesByPuppy = Array.ConvertAll(GameBuild.Pups, pup => new TextureStringByPuppyVO { puppy = pup, texture = pup.ToString().ToLower() + "_special" });
		// Each pup starts with a default-constructed ColourScheme.
		select.colours = Array.ConvertAll(GameBuild.Pups, pup => new ColourSchemeByPuppyVO { puppy = pup, colours = new ColourScheme() });
		select.pupSprite = GameBuild.PupSwitcher("PupPortrait", go.transform, new Vector3(-6, 2.5f, 0), "choose_level_{0}_portrait");
		select.buttons = new LevelSelectButton[5];
		for (int i = 0; i < 5; i++)
		{
			// x = -6 + 3i places the tiles at -6, -3, 0, 3 and 6. Because the tiles are 2.5 wide,
			// this leaves a 0.5 gap between them.
			GameObject tile = Build.Button<ButtonDispatcher>("Level" + (i + 1), go.transform, new Vector3(-6 + 3 * i, 0, -0.5f), 2.5f, 3).gameObject;
			LevelSelectButton button = tile.AddComponent<LevelSelectButton>();
			button.bgSpriteRenderer = tile.AddComponent<tk2dSprite>();
			button.selectedSprite = GameBuild.Sprite("Selected", tile.transform, new Vector3(0, 0, -0.1f), "choose_level_butts_level_stroke");
			Build.Text("Number", (i + 1).ToString(), tile.transform, new Vector3(0, 0.8f, -0.2f));
			button.specialItem = GameBuild.Progress<ProgressIndicator>("Special", tile.transform, new Vector3(0, -0.4f, -0.2f), "special");
			button.badges = new ProgressIndicator[5];
			for (int j = 0; j < 5; j++)
				button.badges[j] = GameBuild.Progress<ProgressIndicator>("Badge" + (j + 1), tile.transform, new Vector3(-1 + 0.5f * j, -1.2f, -0.2f), "badge");
			select.buttons[i] = button;
		}
		// The controller keeps the back and forward ButtonAnimations, but the play button is not
		// stored.
		select.backButton = GameBuild.AnimatedButton("LevelSelectBackButton", () => GameScenes.Call<LevelSelectController>(c => c.OnBackClicked()), go.transform, new Vector3(-6, -3.5f, -0.5f)).GetComponent<ButtonAnimation>();
		select.forwardButton = GameBuild.AnimatedButton("LevelSelectForwardButton", () => GameScenes.Call<LevelSelectController>(c => c.OnForwardClicked()), go.transform, new Vector3(6, -3.5f, -0.5f)).GetComponent<ButtonAnimation>();
		GameBuild.AnimatedButton("LevelPlayButton", () => GameScenes.Call<LevelSelectController>(c => c.OnPlayClicked()), go.transform, new Vector3(0, -3.5f, -0.5f));
	}

	/// <summary>The five achievement badges of the current pup, its portrait and a back button.</summary>
	static void Achievements(GameObject go)
	{
		AchievementScreenController screen = go.AddComponent<AchievementScreenController>();
		Screen(screen);
		// Unlike LevelSelect, the portrait is not stored on the controller.
		GameBuild.PupSwitcher("PupPortrait", go.transform, new Vector3(-6, 2.5f, 0), "achievements_{0}_portrait");
		screen.badges = new AchievementBadge[5];
		for (int i = 0; i < 5; i++)
		{
			AchievementBadge badge = Build.Button<AchievementBadge>("Achievement" + (i + 1), go.transform, new Vector3(-6 + 3 * i, 0, -0.5f), 2.5f, 2.5f);
			// The index ties each badge to its achievement, 0 to 4. The sprite name uses i + 1,
			// from "badge_1_unlocked" to "badge_5_unlocked".
			badge.achievementIndex = i;
			badge.badgeSprite = GameBuild.Sprite("BadgeSprite", badge.transform, Vector3.zero, "badge_" + (i + 1) + "_unlocked");
			// Because playOnAwake is false, the particles stay idle until they are started.
			Build.Add<ParticleSystem>("Particles", badge.transform).playOnAwake = false;
			screen.badges[i] = badge;
		}
		GameBuild.AnimatedButton("AchievementsBackButton", () => GameScenes.Call<AchievementScreenController>(c => c.OnBackClicked()), go.transform, new Vector3(-6, -3.5f, -0.5f));
	}

	/// <summary>
	/// Specials collected out of five: progress items over the original (uncollected) items, the numbers counted
	/// aloud, the complete / incomplete images and the animation that moves the items when all five are in.
	/// </summary>
	static void EndOfLevel(GameObject go, Puppy pup)
	{
		EndOfLevelScreenController screen = go.AddComponent<EndOfLevelScreenController>();
		FossilsCompleteAnimation complete = go.AddComponent<FossilsCompleteAnimation>();
		string name = pup.ToString().ToLower();
		screen.progressItems = new ProgressIndicator[5];
		screen.originalItems = new GameObject[5];
		screen.numberObjects = new GameObject[5];
		complete.thingsToMove = new TransformAnimationPair[5];
		for (int i = 0; i < 5; i++)
		{
			// These are the same five columns as the level tiles, -6 to 6 in steps of 3.
			Vector3 position = new Vector3(-6 + 3 * i, 0, -0.5f);
			screen.progressItems[i] = GameBuild.Progress<EndOfLevelProgressItem>("Item" + (i + 1), go.transform, position, name + "_special_" + (i + 1));
			// At +0.2 in z, the original sits behind its progress item at the same x and y.
			screen.originalItems[i] = GameBuild.Sprite("Original" + (i + 1), go.transform, position + new Vector3(0, 0, 0.2f), name + "_special_" + (i + 1) + "_original").gameObject;
			screen.numberObjects[i] = Build.Text("Number" + (i + 1), (i + 1).ToString(), go.transform, position + new Vector3(0, -1.5f, 0)).gameObject;
			// The complete poses form a tighter row at x -2, -1, 0, 1, 2 and y 1. Each one is
			// paired with its progress item as that item's destination.
			Transform destination = Build.Object("CompletePose" + (i + 1), go.transform, new Vector3(-2 + i, 1, -0.5f)).transform;
			complete.thingsToMove[i] = new TransformAnimationPair { target = screen.progressItems[i].transform, destination = destination };
		}
		screen.incompleteItem = GameBuild.Sprite("Incomplete", go.transform, new Vector3(0, 3, 0), "payoff_incomplete").gameObject;
		screen.completeItem = GameBuild.Sprite("Complete", go.transform, new Vector3(0, 3, 0), "payoff_complete").gameObject;
		// Only the incomplete image is listed to fade; the complete image shares its position at
		// (0, 3).
		complete.fadeObjects = new[] { screen.incompleteItem };
	}

	/// <summary>The air patroller's arrival; its skip button (shown once a full intro has played) ends it.</summary>
	static void AirPatrollerIntro(GameObject go)
	{
		AirPatrollerIntroController intro = go.AddComponent<AirPatrollerIntroController>();
		// The skip button's click looks up this AirPatroller through GameScenes.Call and calls its
		// OnIntroComplete.
		go.AddComponent<AirPatroller>();
		Build.Add<MeshRenderer>("Movie", go.transform, new Vector3(0, 0, 1));
		intro.skipButton = Build.Button("SkipButton", () => GameScenes.Call<AirPatroller>(p => p.OnIntroComplete()), go.transform, new Vector3(6, -4, -1)).gameObject;
	}
}
