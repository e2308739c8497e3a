/*
 * Runs the gameplay scene. Awake sets up the main camera, spawns the chosen dog, initialises the
 * level manager and starts the level music. Start then either plays a camera transition and intro,
 * handing OnIntroComplete to the intro controller as its completion callback, or starts following
 * and calls OnIntroComplete at once. Collection callbacks update the collected badge list, UI,
 * audio, camera state and dog animations. OnLevelEnd saves progress and returns to pup selection
 * through the pup pad. Pause and Unpause pair up on the pause UI, the back-button stack, dog input
 * and the audio channels.
 */
using UnityEngine;

using System.Collections.Generic;

public class GameSceneController : SceneController
{
    public Camera uiCamera;

    public Transform dogSpawnPoint;
    public ResourceGameObject[] dogPrefabs;
    public AchievementTargets achievementTargets;

    [HideInInspector]
    public bool specialLevelObjectCollected;
    private bool goldenBoneCollected;

    /// <summary>
    /// Each badge type collected this run, held without duplicates and saved by OnLevelEnd.
    /// </summary>
    private List<BadgeCollectableType> badgesCollected;

    /// <summary>
    /// Reads and writes the current profile's FirstPlay flag, so the tutorial state lives on the
    /// profile rather than in this scene.
    /// </summary>
    public static bool IsTutorial
    {
        get { return ApplicationModel.CurrentProfile.FirstPlay; }
        set { ApplicationModel.CurrentProfile.FirstPlay = value; }
    }

    public Puppy currentPuppyDEBUG;

    private DogController dog;
    private DogPhysicsController dogPhysicsController;
    private LevelManager levelManager;
    private FollowCam followCam;

    public PupPadController pupPad;
    public GameObject ryderSprite;

    private ProgressUiManager progressUiManager;

    private IntroController introController;

    public GameObject collectParticlesObj;
    private ParticleSystem collectParticles;

    [Header("Pause UI")]
    public GameObject pauseUi;
    public GameObject pauseButton;

    private bool levelEnded;
    /// <summary>
    /// Seconds left before another treat voice line may play. It goes negative while counting down
    /// and is reset to treatVoTimeout.
    /// </summary>
    private float treatVoTimer;
    private float treatVoTimeout = 15f;
    private bool allowTreatVoTimeout = false;

    private AirPatrollerSFX airPatrollerSfx;

    private CollectableSFXController collectableSFXController;

    private bool boostBadgeFirstTime = true;

    private bool pauseButtonPrevState;

    private bool firstScoreBadgeCollected;
    private bool secondScoreBadgeCollected;

    private PupSelectToGameTransition cameraTransition;

    public override void Awake()
    {
        base.Awake();

        // allow unpause after app resumes
        unpauseOnAppResume = true;

        // force unpause after app resumes (for in score tutorial)
        forceUnpauseOnAppResume = true;

        // transparent objects renders pass
        Camera.main.transparencySortMode = TransparencySortMode.Orthographic;
        Camera.main.farClipPlane = 450f;

        // These references are found once here and reused by Start and the collection callbacks.
        followCam = FindObjectOfType<FollowCam>();
        progressUiManager = FindObjectOfType<ProgressUiManager>();

        specialLevelObjectCollected = false;

        // reset badges collected
        badgesCollected = new List<BadgeCollectableType>();

        airPatrollerSfx = FindObjectOfType<AirPatrollerSFX>();
        collectableSFXController = FindObjectOfType<CollectableSFXController>();
        collectParticles = collectParticlesObj.GetComponentInChildren<ParticleSystem>();

        pauseUi.SetActive(false);
        ryderSprite.SetActive(false);

        // SpawnDog runs in Awake, before Start, so dog and dogPhysicsController are set by the
        // time Start reads them.
        SpawnDog();
        InitLevelManager();

        // reset score
        ApplicationModel.Score = 0;

        // stop pup pad music
        PersistentMenuMusic.StopMusic();

        // start level music
        switch(ApplicationModel.currentLevel)
        {
            // Levels 0 and 1 share a loop, as do levels 2 and 3. Any level outside 0 to 4 starts
            // no music.
            case 0:
            case 1:
                AudioManager.Play("music_loop_level1");
                break;
            case 2:
            case 3:
                AudioManager.Play("music_loop_level2");
                break;
            case 4:
                AudioManager.Play("music_loop_level3");
                break;
        } 

        // Achievement indexes 0 and 1 already held for this pup set the two score-badge flags
        // before play.
        List<int> achievementIndexes = ApplicationModel.CurrentProfile.GetAchievementIndexesForPup(ApplicationModel.CurrentPup);

        firstScoreBadgeCollected = achievementIndexes.Contains(0);
        secondScoreBadgeCollected = achievementIndexes.Contains(1);

        // A transition object carried over from pup selection selects the camera transition path
        // in Start. It is prepared against the follow camera here.
        cameraTransition = ApplicationModel.PupSelectToGameTransitionObject;
        if (cameraTransition != null)
        {
            cameraTransition.PrepareForCameraTransition(followCam.gameObject.GetComponent<Camera>());
        }
    }
    
    public void Start()
    {
        InitProgressUi();

        pauseButton.SetActive(false);
        pauseButtonPrevState = false;

        // With a transition, following and forward motion stay off and the air patroller sound is
        // faded to 0.25. The pup pad is then shown and hidden, so its hiddenComplete event starts
        // DoCameraTransition.
        if (cameraTransition != null)
        {
            introController = gameObject.AddComponent<IntroController>();
            introController.PrepareIntro();

            followCam.StopFollow();
            dog.canMoveForward = false;
            airPatrollerSfx.FadeTo(0.25f, 0f);
            cameraTransition.gameObject.layer = LayerMask.NameToLayer("Airpatroller");

            pupPad.Show(-1, false);
            pupPad.hiddenComplete += DoCameraTransition;
            pupPad.Hide();
        }
        else
        {
            // Without a transition, the dog leaves cutscene mode, the camera follows 6.796 units
            // behind, and the intro counts as already complete.
            dog.IsCutscene = false;
            followCam.StartFollow(6.796f);
            OnIntroComplete();
        }
    }

    /// <summary>
    /// Destroyed Unity objects compare equal to null, so this only destroys a transition object
    /// that StartIntro has not already destroyed.
    /// </summary>
    public void OnDestroy()
    {
        if (cameraTransition != null)
        {
            Destroy(cameraTransition.gameObject);
        }

        if (airPatrollerSfx != null)
        {
            airPatrollerSfx.FadeTo(0f, 0f);
        }
    }

    /// <summary>
    /// Runs from the pup pad's hiddenComplete event and unsubscribes itself so a later hide cannot
    /// restart the transition. StartIntro runs when the camera transition finishes.
    /// </summary>
    private void DoCameraTransition()
    {
        // no unpausing allowed during camera transition
        unpauseOnAppResume = false;
        forceUnpauseOnAppResume = false;

        pupPad.hiddenComplete -= DoCameraTransition;

        cameraTransition.TransitionToCamera(StartIntro);

        AudioManager.Play("pupselect_" + ApplicationModel.CurrentPup.ToString());
    }

    /// <summary>
    /// The tutorial path schedules the sprite and the tutorial voice group through
    /// Utility.PerformAction; OnTutorialComplete then clears the tutorial flag and plays the normal
    /// intro voice. Otherwise the intro voice plays straight away.
    /// </summary>
    private void StartIntro()
    {
        introController.StartIntro(OnIntroComplete);
        
        Destroy(cameraTransition.gameObject);

        if (IsTutorial)
        {
            Utility.PerformAction(this, 5f, delegate { 
                ryderSprite.SetActive(true);

                AudioManager.Play("tutorial_group", 5, new TimedAction(delegate {
                    OnTutorialComplete();
                }));
            });
        }
        else
        {
            PlayIntroVO();
        }        
    }

    /// <summary>
    /// Chains voice lines through completion callbacks. The level intro plays first. If every
    /// special for this pup is already collected, it goes straight to the final step; otherwise a
    /// pup-specific intro line plays in between. The final step hides the sprite and plays the
    /// pup's start-level group.
    /// </summary>
    void PlayIntroVO()
    {
        ryderSprite.SetActive(true);

        System.Action onAllIntroVOComplete = delegate
        {
            ryderSprite.SetActive(false);

            AudioManager.Play(string.Format("{0}_start_level_group", ApplicationModel.CurrentPup.ToString().ToLower()), 5);
        };

        System.Action onIntroVOComplete = delegate
        {
            string lvlKey = string.Empty;

            switch (ApplicationModel.CurrentPup)
            {
                case Puppy.Chase:
                    lvlKey = "level_intro_dino_";
                    break;
                case Puppy.Marshall:
                    lvlKey = "level_intro_rocks_";
                    break;
                case Puppy.Rocky:
                    lvlKey = "level_intro_cones_";
                    break;
                case Puppy.Rubble:
                    lvlKey = "level_intro_bananas_";
                    break;
                case Puppy.Skye:
                    lvlKey = "level_intro_planks_";
                    break;
                case Puppy.Zuma:
                    lvlKey = "level_intro_iceblocks_";
                    break;
            }

            // The suffix is 1 when no specials have been collected for this pup and 3 otherwise;
            // for example, a pup with one special collected gets a key ending in 3. A pup not
            // listed above leaves only the suffix as the key.
            lvlKey += ApplicationModel.SpecialsCollected(ApplicationModel.CurrentPup) == 0 ? "1" : "3";

            AudioManager.Play(lvlKey, 5, new TimedAction(onAllIntroVOComplete));
        };

        AudioManager.Play("level_intro", 5, new TimedAction(ApplicationModel.AllSpecialsCollected(ApplicationModel.CurrentPup) ? onAllIntroVOComplete : onIntroVOComplete));
    }

    void SpawnDog()
    {
        // The prefab is picked by using the pup's enum value as an index, so dogPrefabs must
        // follow that enum's order. The spawned dog is parented under this controller.
        var dogGO = Instantiate(dogPrefabs[(int)ApplicationModel.CurrentPup].Get(), dogSpawnPoint.position, Quaternion.identity) as GameObject;
        dogGO.transform.SetParent(transform);

        dog = dogGO.GetComponent<DogController>();
        dogPhysicsController = FindObjectOfType<DogPhysicsController>();
    }

    void InitLevelManager()
    {
        // Only the volcano environment builds a gradient mesh, and only if one exists in the
        // scene. This happens before the level manager's Init.
        if (ApplicationModel.CurrentEnvironment == LevelEnvironment.VOLCANO)
        {
            GradientClear gradientClear = FindObjectOfType<GradientClear>();

            if (gradientClear != null)
            {
                gradientClear.ConstructGradientMesh();
            }
        }

        levelManager = FindObjectOfType<LevelManager>();
        levelManager.Init();
    }

    /// <summary>
    /// Needs levelManager from Awake, so it runs in Start. The first numberOfBadgeTypes badge types
    /// for this pup become the UI slots, which requires levelBadges to hold at least that many.
    /// </summary>
    void InitProgressUi()
    {
        progressUiManager.InitWithBadgeCollectableCount(levelManager.numberOfBadgeTypes);

        ProgressUi activeProgressUi = progressUiManager.activeProgressUi;

        List<BadgeCollectableType> badgeCollectables = new List<BadgeCollectableType>();

        BadgeCollectableType[] levelBadges = levelManager.pupLevelBadgeDataAsset.GetBadgeDataForPup(ApplicationModel.CurrentPup).levelBadges;

        for (int i = 0; i < levelManager.numberOfBadgeTypes; i++)
        {
            badgeCollectables.Add(levelBadges[i]);
        }

        activeProgressUi.SetBadgeTypes(badgeCollectables);

        var scoreData = ApplicationModel.CurrentProfile.GetLevelScoreDataForPuppyForLevel(ApplicationModel.CurrentPup, ApplicationModel.currentLevel);
        var badges = ApplicationModel.CurrentProfile.GetBadgesForLevel(scoreData);

        List<BadgeCollectableType> collectableBadgesCollected = new List<BadgeCollectableType>();

        // Saved badges carry their type as a string. Each is matched to the enum value whose
        // lowercase name equals it, for example "spin" to Spin. Strings that match nothing are
        // dropped.
        var values = Utility.GetEnumValues<BadgeCollectableType>();
        for (int i = 0; i < badges.Count; i++)
        {
            for (int j = 0; j < values.Length; j++)
            {
                if (badges[i].BadgeType == values[j].ToString().ToLower())
                {
                    collectableBadgesCollected.Add(values[j]);
                    break;
                }
            }
        }

        activeProgressUi.SetCollectedBadges(collectableBadgesCollected.ToArray());
        activeProgressUi.SetCollectedSpecial(scoreData.SpecialObjectCollected);
    }

    /// <summary>
    /// Recording pauseButtonPrevState here lets Unpause restore the button only once the intro is
    /// over.
    /// </summary>
    protected void OnIntroComplete()
    {
        // slide progressUI into view
        progressUiManager.gameObject.GetComponent<SlideOnUIElement>().Summon();

        if (pauseButton != null)
        {
            pauseButton.SetActive(true);
            pauseButtonPrevState = true;
        }

        // enable back button pause
        DeviceBackButtonManager.DefaultBackKey = "pause_button";

        // Arms the treat voice timer with a full 15 second wait, so no treat line plays right
        // after the intro.
        allowTreatVoTimeout = true;
        treatVoTimer = treatVoTimeout;
    }

    /// <summary>
    /// Counts down every frame, including before the intro finishes. OnCollectScore reads it only
    /// after allowTreatVoTimeout is set.
    /// </summary>
    public void Update()
    {
        treatVoTimer -= Time.deltaTime;
    }

    /// <summary>
    /// A treat voice line plays only when allowed, when the timer has run out and when the vox
    /// channel is idle; playing one resets the timer to 15 seconds. For example, a collect 16
    /// seconds after the intro plays a line, while the next collect at 20 seconds does not. The
    /// collect sound plays every time.
    /// </summary>
    public void OnCollectScore()
    {
        if (allowTreatVoTimeout)
        {
            if (treatVoTimer < 0f)
            {
                if (!AudioManager.GetChannel("vox").IsPlaying)
                {
                    treatVoTimer = treatVoTimeout;

                    object[] options = new object[2];
                    options[0] = ApplicationModel.CurrentPup.ToString().ToLower();
                    options[1] = true;

                    AudioManager.Play("treat_group", 0, options);
                }
            }
        }

        collectableSFXController.PlaySound();
    }

    /// <summary>
    /// Records the badge type once even if it is collected again, then updates the UI. It then
    /// builds the voice options: the pup name, true, and follow-up actions that play the pup's
    /// boost or special move group.
    /// </summary>
    public void OnCollectBadge(BadgeCollectableType badgeType)
    {
        if (!badgesCollected.Contains(badgeType))
        {
            badgesCollected.Add(badgeType);
        }

        progressUiManager.activeProgressUi.OnBadgeCollected(badgeType);

        System.Action sequenceComplete = null;

        // play sfx
        List<object> audioOptions = new List<object>();

        audioOptions.Add(badgeType.ToString().ToLower());
        audioOptions.Add(true);

        // The boost voice plays only when the global_badge_5 source exists and is idle. The first
        // time, it uses the collected group and clears boostBadgeFirstTime in a follow-up action;
        // later times play global_badge_5 directly.
        if (badgeType == BadgeCollectableType.Boost)
        {
            audioOptions.Add(new TimedAction(delegate 
            {
                AudioManager.Play(string.Format("{0}_boost_group",
                    ApplicationModel.CurrentPup.ToString().ToLower()));
            }));

            AudioQueueManager badge5Channel = AudioManager.GetChannel("vox").GetAudioSource("global_badge_5");
                
            if (badge5Channel != null && !badge5Channel.CurrentAudioSource.isPlaying)
            {
                if (boostBadgeFirstTime)
                {
                    audioOptions.Add(new TimedAction(delegate 
                    {
                        boostBadgeFirstTime = false;
                    }));

                    AudioManager.Play("badge_collected_group", 1, audioOptions.ToArray());
                }else
                {
                    AudioManager.Play("global_badge_5", 0, audioOptions.ToArray());
                }                        
            }
        }
        else
        {
            audioOptions.Add(new TimedAction(delegate
            {
                AudioManager.Play(string.Format("{0}_special_move_group",
                    ApplicationModel.CurrentPup.ToString().ToLower()));
            }));
            AudioManager.Play("badge_collected_group", 0, audioOptions.ToArray());

            // Non-boost badges hold the camera in the SpecialMove blur until the dog's move
            // animation calls sequenceComplete, which restores the normal state and white
            // contrails. Boost leaves sequenceComplete null and resets only the contrails in its
            // own callback.
            followCam.state = CameraState.SpecialMove;
            sequenceComplete = delegate
            {
                followCam.state = CameraState.Normal;

                dog.contrails[0].SetColour(Color.white);
                dog.contrails[1].SetColour(Color.white);
            };
        }

        AudioManager.Play("sfx_ppaa_level_badge");

        // Contrails take the special move colour for every badge type. Each listed animation's
        // callback sets them back to white; the default case passes no callback.
        dog.contrails[0].SetColour(dog.specialMoveContrailColour);
        dog.contrails[1].SetColour(dog.specialMoveContrailColour);

        // Moves the shared particle object to the dog and plays it with its children. This is
        // skipped when either reference is missing.
        if (collectParticlesObj != null && collectParticles != null)
        {
            collectParticlesObj.transform.position = dog.transform.position;
            collectParticles.Play(true);
        }
        
        switch (badgeType)
        {
            case BadgeCollectableType.BarrelRoll:
                dog.DoABarrelRollAnim(sequenceComplete);
                break;
            case BadgeCollectableType.Loop:
                dog.DoLoopTheLoopAnim(sequenceComplete);
                break;
            case BadgeCollectableType.Spin:
                dog.DoASpinAnim(sequenceComplete);
                break;
            case BadgeCollectableType.ForwardRoll:
                dog.DoAForwardRoll(sequenceComplete);
                break;

            case BadgeCollectableType.Boost:
                dog.DoBoostAnim(delegate
                {
                    dog.contrails[0].SetColour(Color.white);
                    dog.contrails[1].SetColour(Color.white);
                });
                break;
            default:
                dog.DoABarrelRollAnim(null);
                break;
        }
    }

    public void OnCollectSpecialObject()
    {
        if (collectParticlesObj != null && collectParticles != null)
        {
            collectParticlesObj.transform.position = dog.transform.position;
            collectParticles.Play(true);
        }
    }

    /// <summary>
    /// Marks the special as collected for OnLevelEnd's save and its end-of-level branch. It then
    /// plays the payoff sound and, after the collection group, the pup's own object line.
    /// </summary>
    public void OnCollectSpecialObjectComplete()
    {
        specialLevelObjectCollected = true;
        progressUiManager.activeProgressUi.SetCollectedSpecial(true);

        string objectKey = string.Empty;

        switch(ApplicationModel.CurrentPup)
        {
            case Puppy.Chase:
                objectKey = "global_object_single_2";
                break;
            case Puppy.Marshall:
                objectKey = "global_object_single_6";
                break;
            case Puppy.Rocky:
                objectKey = "global_object_single_1";
                break;
            case Puppy.Rubble:
                objectKey = "global_object_single_5";
                break;
            case Puppy.Skye:
                objectKey = "global_object_single_3";
                break;
            case Puppy.Zuma:
                objectKey = "global_object_single_4";
                break;
        }

        AudioManager.Play("sfx_ppaa_payoff");

        AudioManager.Play("collection_group", 2, new TimedAction(delegate {
            AudioManager.Play(objectKey, 2);
        }));
    }

    public void OnCollectGoldenBone()
    {
        Debug.Log("Gold bone collected.");

        if (collectParticlesObj != null && collectParticles != null)
        {
            collectParticlesObj.transform.position = dog.transform.position;
            collectParticles.Play(true);
        }

        AudioManager.Play("golden_bone_collected", 2);

        AudioManager.Play("sfx_ppaa_level_goldbone");

        goldenBoneCollected = true;
    }

    /// <summary>
    /// Blocks input and the back button, and saves badges, the special and the golden bone. It also
    /// stops the camera follow and the dog's collisions, and keeps the treat voice timer from
    /// firing again.
    /// </summary>
    public void OnLevelEnd()
    {
        levelEnded = true;

        // eg., should unpause on app resume if is paused after completion
        unpauseOnAppResume = true;

        InteractionEnabled = false;
        DeviceBackButtonManager.AllowBackButtonExecute = false;

        ApplicationModel.SaveProgress(badgesCollected, specialLevelObjectCollected, goldenBoneCollected, achievementTargets.achievementTargets);

        followCam.StopFollow();

        dog.interactionAllowed = false;
        dogPhysicsController.DisableColliders();

        allowTreatVoTimeout = false;

        // play length unknown
        AudioManager.Play(string.Format("{0}_end_level_group", ApplicationModel.CurrentPup.ToString().ToLower()), 25, new TimedAction(delegate { 
            // After the end voice, a collected special shows the pup pad on this pup's entry.
            // Otherwise the pad shows with -1 and, once shown, loads pup selection.
            if (specialLevelObjectCollected)
            {
                int startPup = (int)ApplicationModel.CurrentPup;

                pupPad.Show(startPup, true);
            }
            else
            {
                pupPad.shownComplete += delegate { 
                    SceneManager.LoadSceneWithLocale("PupSelectScene", null, "PupPadLoadingScene"); 
                };

                pupPad.Show(-1, true);
            }
        }));

        AudioManager.Stop("music");
        AudioManager.Play("music_end_stinger");
    }

    /// <summary>
    /// Loads pup selection once the pup pad finishes. If the pad is already visible it waits for
    /// contentHidden, otherwise for shownComplete; the pad is shown with -1 in both cases.
    /// </summary>
    public void SceneComplete()
    {
        System.Action sceneCompleteAction = delegate
        {
            SceneManager.LoadSceneWithLocale("PupSelectScene", null, "PupPadLoadingScene");
        };

        if (pupPad.IsVisible)
        {
            pupPad.contentHidden += sceneCompleteAction;
            pupPad.Show(-1, true);
        }
        else
        {
            pupPad.shownComplete += sceneCompleteAction;
            pupPad.Show(-1, true);
        }
    }

    /// <summary>
    /// Pairs with Unpause. It shows the pause UI, pushes pause_back for the device back button, and
    /// blocks dog input unless the level has ended. It also pauses the vox, sfx and music channels
    /// and the air patroller source.
    /// </summary>
    public override void Pause()
    {
        base.Pause();

        pauseUi.SetActive(true);

        pauseButton.SetActive(false);

        // add pause back action to stack
        DeviceBackButtonManager.AddActionToStack("pause_back");

        if (!levelEnded)
        {
            dog.interactionAllowed = false;
        }

        AudioManager.Stop("sfx_pause_ui");
        AudioManager.Pause("vox");
        AudioManager.Pause("sfx");
        AudioManager.Pause("music");

        if(airPatrollerSfx != null && airPatrollerSfx.AudioSource != null)
        {
            airPatrollerSfx.AudioSource.Pause();
        }
    }
    
    /// <summary>
    /// The pause button returns only if it was active before, through pauseButtonPrevState from
    /// OnIntroComplete. pause_back is popped only when it is on top of the stack.
    /// </summary>
    public override void Unpause()
    {
        base.Unpause();

        pauseUi.SetActive(false);

        pauseButton.SetActive(pauseButtonPrevState);

        // remove from action stack
        if (DeviceBackButtonManager.NextActionOnStack() == "pause_back")
        {
            DeviceBackButtonManager.RemoveActionFromStack();
        }

        if (!levelEnded)
        {
            dog.interactionAllowed = true;
        }

        AudioManager.Unpause(string.Empty);

        if(airPatrollerSfx != null && airPatrollerSfx.AudioSource != null)
        {
            airPatrollerSfx.AudioSource.UnPause();
        }
    }

    /// <summary>
    /// Ignored after the level ends, so the end sequence cannot be paused from the button.
    /// </summary>
    public void OnPausePressed()
    {
        if (!levelEnded)
        {
            Pause();
        }
    }

    public void OnPauseClosePressed()
    {
        Unpause();
    }

    /// <summary>
    /// Calls Unpause before leaving, so the game is running while the pup pad shows and pup
    /// selection loads. Voice and effects stop at once.
    /// </summary>
    public void OnPauseHomePressed()
    {
        // disable interaction with rest of UI ie., back buttons, touching silhouette at stop
        InteractionEnabled = false;
        // disable being able to use device back button
        DeviceBackButtonManager.AllowBackButtonExecute = false;

        unpauseOnAppResume = true;

        // force unpause used for score screen
        Unpause();

        AudioManager.Stop("vox");
        AudioManager.Stop("sfx");

        // fade out air patrollers - sounds iffy with sudden stop
        airPatrollerSfx.FadeTo(0f, 0.5f);

        pupPad.shownComplete += delegate 
        {
            SceneManager.LoadSceneWithLocale("PupSelectScene", null, "PupPadLoadingScene");
        };

        pupPad.Show(-1, true);
    }

    /// <summary>
    /// Clears the tutorial flag on the current profile so StartIntro skips the tutorial next time,
    /// then continues into the usual intro voice.
    /// </summary>
    protected void OnTutorialComplete()
    {
        if (IsTutorial)
            IsTutorial = false;

        // play intro level VO
        PlayIntroVO();
    }
}
