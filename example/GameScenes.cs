using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// PupSelectScene, GameLoadingPupPadScene and GameScene, and the prefabs and prefab-holding assets they load.
/// </summary>
public static class GameScenes
{
	public const string AchievementTargetsPath = "Data/AchievementTargets";
	public const string BadgeDataPath = "Data/PupLevelBadgeData";
	public const string LevelNameDataPath = "Data/PupLevelNameData";
	public const string SpecialObjectDataPath = "Data/PupSpecialObjectLevelData";

	public static void Register()
	{
		PrefabsPupPad.Register();
		PrefabsLevel.Register();
		Build.Scene("PupSelectScene", PupSelectScene);
		Build.Scene("GameLoadingPupPadScene", GameLoadingPupPadScene);
		Build.Scene("GameScene", GameScene);
		Build.Scene("TrackPrototypeScene", PrefabsLevel.TrackPrototypeScene);
		Build.Scene("DataTestScene", DataTestScene);
	}

	/// <summary>
	/// The hub: six pups laid out round the rotating main camera, the spotlight, Ryder, the pup pad (level select,
	/// achievements, level intros), the back button to profile select and the debug-data button.
	/// </summary>
	static void PupSelectScene()
	{
		Build.Touch();
		Build.MenuMusic();
		// Made before the controller, so its Start (which takes its AudioSource) runs before the controller's FadeTo.
		AirPatrollerSFX sfx = Build.Add<AirPatrollerSFX>("AirPatrollerSFX");
		AudioSource source = sfx.gameObject.AddComponent<AudioSource>();
		source.clip = Resources.Load<AudioClip>("Audio/sfx_airpatroller_loop");
		source.loop = true;
		source.Play();
		Transform ui = GameBuild.UI(Vector3.zero, out _);

		Camera main = Build.MainCamera("Main Camera", new Vector3(0, 1, 0));
		CameraRotation rotation = main.gameObject.AddComponent<CameraRotation>();
		rotation.camera = main;
		rotation.startAngle = 20;
		rotation.endAngle = 170;
		rotation.rotationSpeed = 60;
		rotation.targets = new Transform[GameBuild.Pups.Length];
		for (int i = 0; i < GameBuild.Pups.Length; i++)
		{
			PupSelectButton pup = Build.Add<PupSelectButton>(GameBuild.Pups[i].ToString());
			pup.puppy = GameBuild.Pups[i];
			GameBuild.Box(pup.gameObject, new Vector3(2, 2, 2), false);
			Build.Animate(Build.Object("Model", pup.transform), (null, "idle", 1), ("spotlightArrives", "spotlight", 1), ("reset", "idle", 1),
				("selected", "selected_spin", 1.5f), ("boogie", "boogie", 3));
			rotation.targets[i] = pup.transform;
		}

		PupSelectSceneController controller = Build.Add<PupSelectSceneController>("PupSelectSceneController");
		controller.panFromTarget = PanTarget("PanFrom", rotation.startAngle);
		controller.panToTarget = PanTarget("PanTo", rotation.endAngle);
		controller.panDuration = 3;
		controller.achievementTargets = GameBuild.Data<AchievementTargets>(AchievementTargetsPath);
		controller.badgeDataDEBUG = GameBuild.Data<PupLevelBadgeDataAsset>(BadgeDataPath);
		controller.airPatrollerIntroPrefab = GameBuild.Res(PrefabsPupPad.AirPatrollerIntroPath);
		controller.airPatrollerSfx = sfx;
		controller.spotlight = Build.Add<CameraSpotlight>("Spotlight", null, new Vector3(0, 3, 0));
		Build.Object("Light", controller.spotlight.transform).AddComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/spotlight");
		controller.ryder = Build.Object("Ryder", ui, new Vector3(-6, -2, 0));
		TheJiggler2 wobble = Build.Add<TheJiggler2>("RyderSprite", controller.ryder.transform);
		wobble.rotation = true;
		wobble.RotSpeed = new Vector3(0, 0, 3);
		wobble.RotAmplitude = new Vector3(0, 0, 5);
		// Pad content: 0 level select, 1 achievements, then each pup's level intro (EndOfLevelScreenController).
		controller.pupPad = GameBuild.PupPad(ui, new[] { PrefabsPupPad.LevelSelectPath, PrefabsPupPad.AchievementsPath }.Concat(GameBuild.EndOfLevelPaths()).ToArray());
		Build.Add<PupSelectToGameTransition>("PupSelectToGameTransition");

		UINavigateToButton back = Build.Button<UINavigateToButton>("BackButton", ui, new Vector3(-7, 4, 0));
		back.navigateToScene = "ProfileSelectScene";
		back.useSceneLoader = true;
		back.sceneLoaderSceneName = "PupPadLoadingScene";
		controller.backButton = back.gameObject;
		Build.Button("DebugDataButton", controller.DebugData, ui, new Vector3(7, 4, 0));

		Build.Back("scene_back", back.ExecuteButtonAction);
		Build.Back("level_select_back", () => Call<LevelSelectController>(c => c.OnBackClicked()));
		Build.Back("achievements_back", () => Call<AchievementScreenController>(c => c.OnBackClicked()));
	}

	/// <summary>A point 1 up and 10 out from the camera at a CameraRotation angle (degrees).</summary>
	static Transform PanTarget(string name, float angle)
	{
		return Build.Object(name, null, new Vector3(10 * Mathf.Sin(angle * Mathf.Deg2Rad), 1, 10 * Mathf.Cos(angle * Mathf.Deg2Rad))).transform;
	}

	/// <summary>The pad that plays the pup's level intro while GameScene loads behind it.</summary>
	static void GameLoadingPupPadScene()
	{
		Transform ui = GameBuild.UI(Vector3.zero, out _, true);
		Build.Touch();
		GameLoadingPupPadSceneController controller = Build.Add<GameLoadingPupPadSceneController>("GameLoadingPupPadSceneController");
		controller.pupPad = GameBuild.PupPad(ui, GameBuild.EndOfLevelPaths());
	}

	/// <summary>
	/// The level: the follow camera with its effects, the air patroller of the intro, the level manager with the
	/// level and skin collections, the progress UI, the gesture shape spawner, the pause UI and the pup pad
	/// (end-of-level screens). The UI lies far off at x 1000, out of the flight's way.
	/// </summary>
	static void GameScene()
	{
		Build.Touch().layerMask = 1 << Build.UILayer;
		Camera uiCamera;
		Transform ui = GameBuild.UI(new Vector3(1000, 0, 0), out uiCamera);

		Camera main = Build.MainCamera("Main Camera", new Vector3(0, 3.67f, 1.88f), FollowCam.normalFOV);
		main.transform.rotation = Quaternion.Euler(17.5423f, 0, 0);
		FollowCam follow = main.gameObject.AddComponent<FollowCam>();
		RadialBlur blur = main.gameObject.AddComponent<RadialBlur>();
		blur.downsampleSize = 64;
		blur.blurMat = Resources.Load<Material>("Materials/radial_blur");
		blur.depthClearMat = Resources.Load<Material>("Materials/depth_clear");
		blur.mRenderer = Build.Inactive(Build.Object("BlurQuad", main.transform, new Vector3(0, 0, 1))).AddComponent<MeshRenderer>();
		blur.blurCam = Build.Inactive(Build.Object("BlurCamera", main.transform)).AddComponent<Camera>();
		blur.blurCam.cullingMask = 0;
		blur.blurCam.depth = -1;
		blur.blurCam.gameObject.AddComponent<CopyCameraFOV>().targetCamera = main;
		blur.enabled = false;
		follow.radialBlur = blur;
		follow.goFasterLines = Build.Add<StripSpawner>("GoFasterLines", main.transform, new Vector3(0, 0, 30));
		follow.goFasterLines.spawnRate = 10;
		follow.goFasterLines.strip = PrefabsLevel.BoostStrip;
		GradientClear gradient = main.gameObject.AddComponent<GradientClear>();
		gradient.gradient = new Gradient();
		Build.Add<VignetteController>("Vignette", main.transform, new Vector3(0, 0, 1)).gameObject.AddComponent<MeshRenderer>();

		GameObject airPatroller = Build.Object("AirPatroller", null, new Vector3(0, 12, 25));
		Build.Add<AirPatrollerDoorController>("Door", airPatroller.transform, new Vector3(0, -2, -3));
		Transform spawn = Build.Object("DogSpawnPoint", null, new Vector3(0, 0, 8.676f)).transform;

		LevelManager levels = Build.Add<LevelManager>("LevelManager");
		levels.levelSegmentParent = Build.Object("Level", levels.transform).transform;
		levels.cameraLevelObjectTransform = Build.Object("CameraLevelObjects", main.transform).transform;
		levels.levelCollection = GameBuild.Data<LevelCollection>(PrefabsLevel.LevelCollectionPath);
		levels.levelSkinCollection = GameBuild.Data<LevelSkinCollection>(PrefabsLevel.LevelSkinCollectionPath);
		levels.pupLevelNameDataAsset = GameBuild.Data<PupLevelNameDataAsset>(LevelNameDataPath);
		levels.pupLevelBadgeDataAsset = GameBuild.Data<PupLevelBadgeDataAsset>(BadgeDataPath);

		ProgressUi(ui);
		Build.Add<CollectableSFXController>("CollectableSFXController");
		GestureShapeSpawner shapes = Build.Add<GestureShapeSpawner>("GestureShapeSpawner", ui, new Vector3(0, -0.5f, 0));
		shapes.uiCam = uiCamera;
		shapes.gestureShapePrefabs = PrefabsLevel.GestureShapePaths;

		GameSceneController controller = Build.Add<GameSceneController>("GameSceneController");
		controller.uiCamera = uiCamera;
		controller.dogSpawnPoint = spawn;
		controller.dogPrefabs = Array.ConvertAll(GameBuild.Pups, pup => GameBuild.Res("Dogs/" + pup));
		controller.achievementTargets = GameBuild.Data<AchievementTargets>(AchievementTargetsPath);
		controller.ryderSprite = Build.Object("RyderSprite", ui, new Vector3(-6, -3, 0));
		controller.collectParticlesObj = Build.Object("CollectParticles");
		ParticleSystem particles = Build.Add<ParticleSystem>("Particles", controller.collectParticlesObj.transform);
		particles.playOnAwake = false;
		particles.gameObject.AddComponent<ParticleSystemTimeController>();
		controller.pauseButton = Build.Button("PauseButton", controller.OnPausePressed, ui, new Vector3(7, 4, 0)).gameObject;
		controller.pauseUi = Build.Object("PauseUI", ui, new Vector3(0, 0, -1));
		Build.Button("PauseCloseButton", controller.OnPauseClosePressed, controller.pauseUi.transform, new Vector3(2, 0, 0));
		Build.Button("PauseHomeButton", controller.OnPauseHomePressed, controller.pauseUi.transform, new Vector3(-2, 0, 0));
		controller.pupPad = GameBuild.PupPad(ui, GameBuild.EndOfLevelPaths());

		Build.Back("pause_button", controller.OnPausePressed);
		Build.Back("pause_back", controller.OnPauseClosePressed);
	}

	/// <summary>The progress UI: one ProgressUi per badge count (1 to 5), sliding in from the top when play starts.</summary>
	static void ProgressUi(Transform ui)
	{
		ProgressUiManager manager = Build.Add<ProgressUiManager>("ProgressUI", ui, new Vector3(0, 4, 0));
		manager.gameObject.AddComponent<SlideOnUIElement>().offscreenOffset = new Vector3(0, 3, 0);
		manager.pupSpecialObjectLevelDataAsset = GameBuild.Data<PupSpecialObjectLevelDataAsset>(SpecialObjectDataPath);
		manager.pupLevelBadgeDataAsset = GameBuild.Data<PupLevelBadgeDataAsset>(BadgeDataPath);
		manager.badgeTextures = PrefabsPupPad.BadgeTextures();
		manager.specialObjectCollectStartTransform = Build.Object("SpecialStart", ui).transform;
		manager.progressUis = new ProgressUi[5];
		for (int count = 1; count <= 5; count++)
		{
			ProgressUi progress = Build.Add<ProgressUi>("ProgressUi" + count, manager.transform);
			progress.boneCountText = Build.Text("BoneCount", "0", progress.transform, new Vector3(-6, 0, 0));
			progress.specialSlot = GameBuild.Slot<ToggleEmptyFullSlot>("SpecialSlot", progress.transform, new Vector3(5, 0, 0), "special_slot");
			progress.specialObjectCollectEndTransform = progress.specialSlot.transform;
			progress.badgeEmptySprite = "badge_empty";
			progress.badgeSlots = new BadgeSlot[count];
			for (int i = 0; i < count; i++)
				progress.badgeSlots[i] = GameBuild.Slot<BadgeSlot>("BadgeSlot" + (i + 1), progress.transform, new Vector3(-3 + 1.5f * i, 0, 0), "badge_slot");
			manager.progressUis[count - 1] = progress;
		}
	}

	/// <summary>DataTest on its own (it wipes the database in Awake, then fills it).</summary>
	static void DataTestScene()
	{
		// As after a profile was chosen: DataTest refills the current profile.
		if (ApplicationModel.CurrentProfile == null)
			ApplicationModel.CurrentProfile = new UserProfile(1);
		DataTest test = Build.Add<DataTest>("DataTest");
		test.achievementTargets = GameBuild.Data<AchievementTargets>(AchievementTargetsPath);
		test.allBadgeData = GameBuild.Data<PupLevelBadgeDataAsset>(BadgeDataPath);
	}

	/// <summary>Calls action on the scene's T, if there is one (a back key whose screen is a pup pad content).</summary>
	public static void Call<T>(Action<T> action) where T : UnityEngine.Object
	{
		T target = UnityEngine.Object.FindObjectOfType<T>();
		if (target != null)
			action(target);
	}
}
