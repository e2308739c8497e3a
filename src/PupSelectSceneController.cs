/*
 * Runs the pup-select scene. Snapping the camera to a pup target spotlights that pup and, while
 * the pad is hidden, plays its name. Tapping the selected pup confirms it and opens the pup pad's
 * level select. Choosing a level hands the pup and the camera pose to a PupSelectToGameTransition
 * before the game loads. Buttons, animators and pups sit in parallel arrays indexed by camera
 * target, and camera events and taps compare against selectedPupIndex (-1 for none). Coming from
 * ProfileSelectScene, the air patroller intro runs before the intro pan; with no current pup the
 * pan runs alone; otherwise achievements or level select reopen for the current pup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PupSelectSceneController : SceneController
{
	public Transform panFromTarget;

	public Transform panToTarget;

	public Transform camTransitionTarget;

	public float panDuration;

	public PupPadController pupPad;

	public AchievementTargets achievementTargets;

	public CameraSpotlight spotlight;

	public GameObject ryder;

	public GameObject backButton;

	public ResourceGameObject airPatrollerIntroPrefab;

	public AirPatrollerSFX airPatrollerSfx;

	public PupLevelBadgeDataAsset badgeDataDEBUG;

	protected CameraRotation cameraController;

	protected PupSelectButton[] pupButtons;

	protected Animator[] animators;

	/// <summary>
	/// Which Puppy stands at each camera target. indexFromPup searches it and returns -1 for a pup
	/// that no button holds.
	/// </summary>
	protected Puppy[] pupsByButtonIndex;

	protected PupSelectToGameTransition pupSelectToGameTransition;

	/// <summary>
	/// Set by OnBoogieComplete so the single snap back to the dancing pup skips the spotlight and
	/// the voice. OnTargetSnappedTo clears it after that snap.
	/// </summary>
	protected bool suppressPupSelectReaction;

	protected int selectedPupIndex = -1;

	public override void Awake()
	{
		base.Awake();
		pupPad.gameObject.SetActive(true);
		pupSelectToGameTransition = FindObjectOfType<PupSelectToGameTransition>();
		cameraController = FindObjectOfType<CameraRotation>();
		// The handlers are attached in Awake, so the SnapTo calls made later from DoStart reach
		// them.
		cameraController.targetSelected += OnTargetSelected;
		cameraController.targetSnapCompleted += OnTargetSnappedTo;
		cameraController.onTargetDeselected += OnTargetDeselected;
		// Each camera target must carry a PupSelectButton with an Animator below it, or this loop
		// throws on a null.
		int targetCount = cameraController.targets.Length;
		pupButtons = new PupSelectButton[targetCount];
		animators = new Animator[targetCount];
		pupsByButtonIndex = new Puppy[targetCount];
		for (int i = 0; i < targetCount; i++)
		{
			Transform target = cameraController.targets[i];
			pupButtons[i] = target.GetComponent<PupSelectButton>();
			pupsByButtonIndex[i] = pupButtons[i].puppy;
			animators[i] = pupButtons[i].GetComponentInChildren<Animator>();
			// The talk layer starts at zero weight. Voice lines raise it to 1, and their callbacks
			// lower it again.
			animators[i].SetLayerWeight(animators[i].GetLayerIndex("talk"), 0f);
		}
		HideRyder();
		DeviceBackButtonManager.DefaultBackKey = "scene_back";
		string pageName = "Home Screen";
		Dictionary<string, string> specificData = new Dictionary<string, string>
		{
			{
				"pageName",
				"Home_Screen"
			}
		};
		Omniture.TrackState(pageName, specificData);
		Upsight.recordMilestoneEvent("hub_screen");
		Upsight.prepareBillboard("hub_screen");
	}

	/// <summary>
	/// Rebuilds progress for each pup except NONE. Levels 0 to 3 are saved with the first
	/// currentLevel + 1 of that pup's level badges (level 2 saves three), and level 4 is saved with
	/// none. badgeDataDEBUG must hold badge data for every pup.
	/// </summary>
	public void DebugData()
	{
		GameData.ClearGameData();
		ApplicationModel.CurrentProfile = new UserProfile(ApplicationModel.CurrentProfile.Id);
		foreach (Puppy pup in Enum.GetValues(typeof(Puppy)))
		{
			if (pup != Puppy.NONE)
			{
				ApplicationModel.CurrentPup = pup;
				List<BadgeCollectableType> levelBadges = badgeDataDEBUG.GetBadgeDataForPup(ApplicationModel.CurrentPup).levelBadges.ToList();
				ApplicationModel.currentLevel = 0;
				ApplicationModel.SaveProgress(levelBadges.Take(ApplicationModel.currentLevel + 1).ToList(), true, false, achievementTargets.achievementTargets);
				ApplicationModel.currentLevel = 1;
				ApplicationModel.SaveProgress(levelBadges.Take(ApplicationModel.currentLevel + 1).ToList(), true, false, achievementTargets.achievementTargets);
				ApplicationModel.currentLevel = 2;
				ApplicationModel.SaveProgress(levelBadges.Take(ApplicationModel.currentLevel + 1).ToList(), true, false, achievementTargets.achievementTargets);
				ApplicationModel.currentLevel = 3;
				ApplicationModel.SaveProgress(levelBadges.Take(ApplicationModel.currentLevel + 1).ToList(), true, false, achievementTargets.achievementTargets);
				ApplicationModel.currentLevel = 4;
				ApplicationModel.SaveProgress(null, false, false, achievementTargets.achievementTargets);
			}
		}
	}

	public void Start()
	{
		airPatrollerSfx.FadeTo(0.25f, 0f);
		// PreviousScene is still ProfileSelectScene when the intro calls DoStart, so that path
		// goes on into the intro pan.
		if (SceneManager.PreviousScene == "ProfileSelectScene")
		{
			DoAirPatrollerIntro();
		}
		else
		{
			DoStart();
		}
	}

	public void OnDestroy()
	{
		// The air patroller sound is silenced on the way out only when the next scene is profile
		// select.
		if (SceneManager.LevelToLoad == "ProfileSelectScene" && airPatrollerSfx != null)
		{
			airPatrollerSfx.FadeTo(0f, 0f);
		}
	}

	public override void Pause()
	{
		base.Pause();
		airPatrollerSfx.AudioSource.Pause();
	}

	public override void Unpause()
	{
		base.Unpause();
		airPatrollerSfx.AudioSource.UnPause();
	}

	private void DoAirPatrollerIntro()
	{
		// This controller's object is switched off while the intro prefab runs. IntroCompleteEvent
		// switches it back on, destroys the intro and continues with DoStart.
		gameObject.SetActive(true);
		GameObject intro = Instantiate(airPatrollerIntroPrefab.Get());
		intro.GetComponent<AirPatrollerIntroController>().IntroCompleteEvent = delegate
		{
			gameObject.SetActive(true);
			Destroy(intro);
			DoStart();
		};
		gameObject.SetActive(false);
	}

	private void DoStart()
	{
		if (SceneManager.PreviousScene == "ProfileSelectScene" || ApplicationModel.CurrentPup == Puppy.NONE)
		{
			DoIntroPan();
			return;
		}
		// Returning from a level: touch stays off until the pad closes. The pad opens unanimated,
		// on achievements when there is achievement progress, and the camera snaps straight to the
		// current pup.
		DisableTouch();
		airPatrollerSfx.FadeTo(0f, 0f);
		if (ApplicationModel.AchievementProgress.Count > 0)
		{
			ShowAchievements();
		}
		else
		{
			ShowLevelSelect(false);
		}
		cameraController.SnapTo(indexFromPup(ApplicationModel.CurrentPup), true);
	}

	public void OnTargetSelected(int index)
	{
		Debug.Log("onTargetSelected : " + index);
		Debug.Log("    " + pupsByButtonIndex[index]);
		// A repeated select of the current index is ignored, so spotlightArrives does not fire
		// twice.
		if (index != selectedPupIndex)
		{
			SelectPup(index);
		}
	}

	public void OnTargetSnappedTo(int index)
	{
		if (!suppressPupSelectReaction)
		{
			SpotlightOn(index);
			if (!pupPad.IsVisible)
			{
				// The pup's name plays at priority 10. Its TimedAction starts the excited line
				// with isIntro false, so that line never leads into OnPanComplete.
				AudioManager.Play("global_" + pupsByButtonIndex[index].ToString().ToLower(), 10, new TimedAction(delegate
				{
					PlayPupExcited(index, false);
				}, 1f));
			}
		}
		suppressPupSelectReaction = false;
	}

	private void SpotlightOn(int index)
	{
		spotlight.On(pupButtons[index].transform);
	}

	public void OnLevelSelected()
	{
		// The timeout is switched off and the camera frozen before the pad's exit animation.
		AudioManager.TimeoutEnabled = false;
		cameraController.enabled = false;
		if (pupSelectToGameTransition != null)
		{
			// The selected pup's object moves under the transition object so it is carried into
			// the next scene.
			pupSelectToGameTransition.AddGameObject(pupButtons[selectedPupIndex].gameObject);
		}
		pupPad.Show(-1, true);
		// When the pad's content has hidden, the camera's current pose becomes the transition's
		// starting pose and the next scene loads. Level 0 goes through GameLoadingPupPadScene
		// unless every special of the current pup is collected.
		pupPad.contentHidden += delegate
		{
			Camera mainCamera = Camera.main;
			// Skipped, as AddGameObject above, when no transition object was found.
			if (pupSelectToGameTransition != null)
			{
				pupSelectToGameTransition.PrepareForSceneTransition(mainCamera.transform.position, mainCamera.transform.rotation, mainCamera.fov);
			}
			if (ApplicationModel.currentLevel == 0 && !ApplicationModel.AllSpecialsCollected(ApplicationModel.CurrentPup))
			{
				SceneManager.LoadSceneWithLocale("GameLoadingPupPadScene", null, "PupPadLoadingScene");
			}
			else
			{
				SceneManager.LoadSceneWithLocale("GameScene", null, "PupPadLoadingScene");
			}
		};
	}

	public void OnTargetDeselected()
	{
		Debug.Log("onTargetDeselected");
		DeselectPup();
	}

	public void OnPupTapped(PupSelectButton pupSelectButton)
	{
		Debug.Log("onPupTapped : " + pupSelectButton.puppy);
		// Taps are ignored while the pad is visible or the camera is mid-snap. A tap on a
		// different pup only snaps; selection follows from the camera's targetSelected event.
		if (!pupPad.IsVisible)
		{
			int tappedIndex = Array.IndexOf(pupButtons, pupSelectButton);
			if (!cameraController.IsSnapping)
			{
				if (tappedIndex == selectedPupIndex)
				{
					ConfirmPup();
				}
				else
				{
					cameraController.SnapTo(tappedIndex, false);
				}
			}
		}
	}

	public void OnBackTapped()
	{
		HideLevelSelect();
	}

	public void ShowAchievements()
	{
		pupPad.Show(1, false);
		DeviceBackButtonManager.AddActionToStack("achievements_back");
	}

	public void OnAllLevelsCompleted()
	{
		HideLevelSelect();
		DisableTouch();
		DeviceBackButtonManager.AllowBackButtonExecute = false;
		backButton.SetActive(false);
		if (animators[selectedPupIndex] != null)
		{
			Utility.PerformAction(this, 0.5f, delegate
			{
				// Pairs each pup with a neighbour: an odd index pairs with the one below, an even
				// index with the one above. Example: index 3 gives offset -1 and partner 2, and
				// the camera points at 2.5, between them. Index 2 gives partner 3 and the same
				// 2.5.
				float partnerOffset = ((selectedPupIndex % 2 != 0) ? (-1) : 1);
				int partnerIndex = selectedPupIndex + Mathf.RoundToInt(partnerOffset);
				cameraController.PointToFloat(selectedPupIndex + partnerOffset / 2f);
				animators[selectedPupIndex].SetTrigger("boogie");
				AnimationUtility.PlayAnimationUsingTriggerWithCallback(animators[partnerIndex], "boogie", "boogie", OnBoogieComplete, this);
			});
		}
		List<object> args = new List<object>();
		ApplicationModel.CurrentPup = pupsByButtonIndex[selectedPupIndex];
		// The pup's name goes in as a filter key with value true for the OnCompleteGame clips.
		args.Add(pupsByButtonIndex[selectedPupIndex].ToString().ToLower());
		args.Add(true);
		AudioManager.Play("OnCompleteGame", 10, args.ToArray());
		// The menu music volume is saved and muted for the boogie track. That track's callback
		// restores it and plays OnEnter.
		float volume = PersistentMenuMusic.GetVolume();
		PersistentMenuMusic.ChangeVolume(0f);
		AudioManager.Play("music_puppupboogie", 10, new TimedAction(delegate
		{
			PersistentMenuMusic.ChangeVolume(volume);
			AudioManager.Play("OnEnter");
		}));
	}

	public void OnBoogieComplete()
	{
		suppressPupSelectReaction = true;
		cameraController.SnapTo(selectedPupIndex, false);
		backButton.SetActive(true);
		DeviceBackButtonManager.FlushActionStack();
		DeviceBackButtonManager.AllowBackButtonExecute = true;
		EnableTouch();
	}

	private void SelectPup(int index)
	{
		// Deselecting first resets the previous pup's animator and turns the spotlight off.
		if (selectedPupIndex != -1)
		{
			DeselectPup();
		}
		selectedPupIndex = index;
		Animator animator = animators[selectedPupIndex];
		if (animator != null)
		{
			animator.SetTrigger("spotlightArrives");
		}
	}

	private void DeselectPup()
	{
		if (selectedPupIndex != -1)
		{
			animators[selectedPupIndex].SetTrigger("reset");
			spotlight.Off();
		}
		selectedPupIndex = -1;
	}

	private void ConfirmPup()
	{
		ApplicationModel.CurrentPup = pupsByButtonIndex[selectedPupIndex];
		Debug.Log("selected pup = " + ApplicationModel.CurrentPup);
		Debug.Log("partner pup = " + ApplicationModel.CurrentPartnerPup);
		// With an animator, level select waits for the "selected_spin" callback; without one it
		// opens at once. Either way, touch and the timeout are off from here.
		if (animators[selectedPupIndex] != null)
		{
			PlayPupConfirm(ApplicationModel.CurrentPup);
			AudioManager.Play("sfx_confirm");
			AnimationUtility.PlayAnimationUsingTriggerWithCallback(animators[selectedPupIndex], "selected", "selected_spin", delegate
			{
				ShowLevelSelect();
			}, this);
		}
		else
		{
			ShowLevelSelect();
		}
		DisableTouch();
		AudioManager.TimeoutEnabled = false;
	}

	private void PlayPupConfirm(Puppy pup)
	{
		Animator pupAnim = animators[indexFromPup(pup)];
		pupAnim.SetLayerWeight(pupAnim.GetLayerIndex("talk"), 1f);
		// The pup's name and true form a filter pair. The TimedAction is a callback that drops the
		// talk layer when it fires.
		object[] args = new object[3]
		{
			pup.ToString().ToLower(),
			true,
			new TimedAction(delegate
			{
				pupAnim.SetLayerWeight(pupAnim.GetLayerIndex("talk"), 0f);
			})
		};
		AudioManager.Play("PupConfirmResponse", 10, args);
	}

	public void ShowLevelSelect(bool animated = true)
	{
		HideRyder();
		pupPad.Show(0, animated);
		airPatrollerSfx.FadeTo(0f, 1f);
		AudioManager.TimeoutEnabled = false;
		DeviceBackButtonManager.AddActionToStack("level_select_back");
	}

	private void HideLevelSelect()
	{
		EnableTouch();
		pupPad.Hide();
		// The handler removes itself, so each close plays the prompt once at priority 5.
		pupPad.hiddenComplete += OnLevelSelectHideComplete;
		airPatrollerSfx.FadeTo(0.25f, 0.5f);
		// Closing the pad drops any temporary trigger and points the scene trigger at
		// pupselect_2_timeout with delay 10.
		AudioManager.RestoreTemporaryTimeoutTrigger();
		AudioTimeoutTrigger timeoutTrigger = AudioManager.GetTimeoutTrigger();
		timeoutTrigger.timeoutAudioID = "pupselect_2_timeout";
		timeoutTrigger.delay = 10f;
		AudioManager.TimeoutEnabled = true;
	}

	private void OnLevelSelectHideComplete()
	{
		pupPad.hiddenComplete -= OnLevelSelectHideComplete;
		AudioManager.Play("pupselect_2_timeout", 5);
	}

	public void ShowLevelIntro()
	{
		// ShowLevelSelect uses page 0 and ShowAchievements page 1, so a pup's page is its enum
		// value plus 2. A Puppy valued 3 opens page 5.
		pupPad.Show((int)(ApplicationModel.CurrentPup + 2), true);
	}

	private void DoIntroPan()
	{
		DisableTouch();
		Camera mainCamera = Camera.main;
		// The camera faces panFromTarget with its pitch zeroed. The look target is a copy of
		// panToTarget moved to camera height, so the pan turns only horizontally.
		mainCamera.transform.LookAt(panFromTarget);
		Vector3 eulerAngles = mainCamera.transform.rotation.eulerAngles;
		eulerAngles.x = 0f;
		mainCamera.transform.rotation = Quaternion.Euler(eulerAngles);
		GameObject lookTarget = new GameObject();
		lookTarget.transform.position = panToTarget.transform.position;
		lookTarget.transform.rotation = panToTarget.transform.rotation;
		Vector3 position = lookTarget.transform.position;
		position.y = mainCamera.transform.position.y;
		lookTarget.transform.position = position;
		// iTween calls OnPanUpdate by name on this object at each step, which is how a private
		// method receives the updates.
		iTween.LookTo(cameraController.gameObject, iTween.Hash("lookTarget", lookTarget.transform, "time", panDuration, "easeType", "easeInOutSine", "onUpdate", "OnPanUpdate", "onUpdateTarget", gameObject, "name", "introPan"));
		ShowRyder();
		// After the pan voice, onPanIntroVOComplete starts each pup's excited line, and the
		// callback of the line at index 5 calls OnPanComplete.
		AudioManager.Play("OnPanIntro", 5, new TimedAction(onPanIntroVOComplete));
	}

	private void OnPanUpdate()
	{
		// As the view sweeps, the nearest target becomes selected and spotlit.
		int closestIndex = cameraController.findClosestTargetIndex();
		if (closestIndex != selectedPupIndex)
		{
			SelectPup(closestIndex);
			SpotlightOn(closestIndex);
		}
	}

	public void StopPan()
	{
	}

	private void onPanIntroVOComplete()
	{
		for (int i = 0; i < animators.Length; i++)
		{
			// The copy gives each delegate its own index. The lines are staggered by 0.2 s per
			// index: index 0 starts at once, index 3 after 0.6 s.
			int index = i;
			Utility.PerformAction(this, 0.2f * i, delegate
			{
				PlayPupExcited(index);
			});
		}
	}

	private void OnPanComplete()
	{
		Debug.Log("onPanComplete");
		cameraController.onTouchStarted -= StopPan;
		// "FirstTime" with true filters OnEnter. Its callback arms the pupselect_2_timeout prompt,
		// hides ryder and snaps to the first pup, while touch is enabled right away.
		List<object> args = new List<object>
		{
			"FirstTime",
			true,
			new TimedAction(delegate
			{
				AudioTimeoutTrigger timeoutTrigger = AudioManager.GetTimeoutTrigger();
				timeoutTrigger.timeoutAudioID = "pupselect_2_timeout";
				timeoutTrigger.delay = 10f;
				AudioManager.TimeoutEnabled = true;
				HideRyder();
				cameraController.SnapTo(0, false);
			})
		};
		AudioManager.Play("OnEnter", 10, args.ToArray());
		EnableTouch();
	}

	private void PlayPupExcited(int pupIndex, bool isIntro = true)
	{
		Debug.Log("PlayPupExcited : " + pupIndex);
		Animator pupAnim = animators[pupIndex];
		pupAnim.SetLayerWeight(pupAnim.GetLayerIndex("talk"), 1f);
		// The audio id is the lower-cased name of the animator's parent object plus "_excited".
		AudioManager.Play(pupAnim.transform.parent.name.ToLower() + "_excited", 10, new TimedAction(delegate
		{
			pupAnim.SetLayerWeight(pupAnim.GetLayerIndex("talk"), 0f);
			if (isIntro && pupIndex == 5)
			{
				OnPanComplete();
			}
		}));
	}

	private void ShowRyder()
	{
		ryder.SetActive(true);
	}

	private void HideRyder()
	{
		ryder.SetActive(false);
	}

	private void EnableTouch()
	{
		// Touch, camera touch and the tap handlers go on together. DisableTouch leaves
		// InteractionEnabled as it is.
		InteractionEnabled = true;
		cameraController.enableTouch();
		foreach (PupSelectButton pupSelectButton in pupButtons)
		{
			pupSelectButton.onTapped += OnPupTapped;
		}
	}

	private void DisableTouch()
	{
		cameraController.disableTouch();
		foreach (PupSelectButton pupSelectButton in pupButtons)
		{
			pupSelectButton.onTapped -= OnPupTapped;
		}
	}

	private int indexFromPup(Puppy pup)
	{
		return Array.IndexOf(pupsByButtonIndex, pup);
	}
}
