/*
 * Runs the level select screen for the current pup. It builds each tile from the profile's score
 * data, locks the levels after the first one whose special object is uncollected, and handles
 * selection and navigation. When the model asks for progress, input is disabled and a voiced
 * sequence follows a one-second wait: new badges are revealed one per audio callback, then the
 * special-object feedback plays, then onProgressComplete reopens input or hands off once all
 * specials are collected. Otherwise an intro line plays and the last unlocked level is selected.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class LevelSelectController : PupPadScreen {

	public LevelSelectButton[] buttons;

	public tk2dSpriteSwitcher pupSprite;

	public ButtonAnimation backButton;
	public ButtonAnimation forwardButton;

	public PupLevelBadgeDataAsset badgeData;
	public BadgeTypeTextureVO[] badgeTexturesByType;
	
	public TextureStringByPuppyVO[] specialObjectTexturesByPuppy;
	public ColourSchemeByPuppyVO[] colours;

	private List<LevelScoreData> levelDataList;
	private PupSelectSceneController sceneController;
	private ButtonAnimation[] navButtons;

	/// <summary>
	/// Count of unlocked levels, counted from the first. UpdateUI sets it, and SelectLevel reads it
	/// to decide which tiles are clickable.
	/// </summary>
	private int availableLevels;
	/// <summary>
	/// Makes back and forward act only on the first tap.
	/// </summary>
	private bool didNavigateAway;


	protected void Awake()
	{
		sceneController = FindObjectOfType<PupSelectSceneController>();

		// A level title such as "Sea Cave" becomes the key "location_sea_cave".
		Title = "location_"+ApplicationModel.LevelTitle.ToLower().Replace(" ","_");
		navButtons = GetComponentsInChildren<ButtonAnimation>();
	}

	// Use this for initialization
	void Start () {
		// Falls back to a default pup so that the lookups keyed by CurrentPup below find an entry.
		if(ApplicationModel.CurrentPup == Puppy.NONE)
		{
			ApplicationModel.CurrentPup = Puppy.Marshall;
		}
		

		//update scoring array now that we have a current pup
		levelDataList = ApplicationModel.CurrentProfile.GetLevelScoreDataForPuppy(ApplicationModel.CurrentPup);

		//have to do this since at runtime we don't know which pup we're viewing
		//until after the scene has loaded
		UpdatePuppyImages();

		// Must run before SelectLevel, because it computes availableLevels.
		UpdateUI();
		didNavigateAway = false;


		if(ApplicationModel.ShowProgressOnLevelSelectScreen)
		{
			// The device back button stays blocked until onProgressComplete allows it again.
			DeviceBackButtonManager.AllowBackButtonExecute = false;
			UpdateProgress();
		}
		else
		{
	        // The intro line uses only the first level's completion state.
	        bool levelCompleted = levelDataList[0].SpecialObjectCollected;

	        List<object> additionalInfo = new List<object>();
	        additionalInfo.Add("LevelCompleted");
	        additionalInfo.Add(levelCompleted);
	        additionalInfo.Add(ApplicationModel.CurrentEnvironment.ToString().ToLower());
	        additionalInfo.Add(true);
	        additionalInfo.Add(new TimedAction(delegate(){
	            // A temporary timeout trigger is created only when none is active, so repeated
	            // runs do not stack triggers.
	            if (!AudioManager.IsUsingTemporaryTimeoutTrigger())
	            {
	                AudioTimeoutTrigger triggerVO = AudioManager.CreateTemporaryTimeoutTrigger(true);
	                triggerVO.timeoutAudioID = "play_mobile";
	                triggerVO.delay = 10;
	            }

	            AudioManager.TimeoutEnabled = true;
	        }, 1));
	        AudioManager.Play("OnPupProgressIntro", 11, additionalInfo.ToArray());

	    // Selects the last unlocked level silently; for example, availableLevels 3 selects index
	    // 2.
	    SelectLevel(availableLevels -1, false, false);
		DeviceBackButtonManager.AllowBackButtonExecute = true;
		}

		
	}

	#region UI
	public void UpdateUI()
	{

		Debug.Log("UpdateUI");
		var allowInteract = true;

		for(var i=0; i<buttons.Length; i++)
		{
			// Assumes levelDataList has at least as many entries as there are buttons.
			var levelData = levelDataList[i];

			var btn = buttons[i];
			btn.LevelIndex = i;
			// Single throws unless exactly one entry matches the current pup, and the texture
			// lookups below follow the same rule.
			btn.ButtonColour = colours.Single(scheme => scheme.puppy == ApplicationModel.CurrentPup).colours;

			// allowInteract stays true through completed levels and the first uncompleted one. For
			// example, completion states yes, yes, no, no, no enable tiles 0 to 2 and set
			// availableLevels to 3. If the last level is complete, the else branch sets
			// availableLevels to buttons.Length.
			btn.InteractionEnabled = allowInteract;
			//if the level is not completed, lock the next level
			if(allowInteract && !levelData.SpecialObjectCollected)
			{
				allowInteract = false;
				availableLevels = i+1;
			}
			else if (i == buttons.Length - 1 && levelData.SpecialObjectCollected)
			{
				availableLevels = buttons.Length;
			}

			//this is the gimmick image at the end of the level
			btn.SetSpecialObjectTexture( specialObjectTexturesByPuppy.Single(entry => entry.puppy == ApplicationModel.CurrentPup).texture);
			btn.specialCollected = levelData.SpecialObjectCollected;

			//number of the level
			btn.LevelNumberLabel = (i+1);

			//Set up the badges that are available for this level (1 on first level, 2 on second...)
			btn.BadgesInLevel = i+1;

			//set up the texture for each of the lit-up badges
			var badgeDataAsset = badgeData.GetBadgeDataForPup(ApplicationModel.CurrentPup);
			// Level i shows i+1 badges taken in order from levelBadges, so that list needs at
			// least buttons.Length entries.
			for(var j=0; j<btn.BadgesInLevel; j++)
			{
				var badgeType = badgeDataAsset.levelBadges[j];
				btn.setBadgeType(j, badgeType, badgeTexturesByType.Single(entry => entry.badgeType == badgeType).texture );
			}
			
			//hide and reveal the progress the player has made already this visit
			btn.resetBadges();
			var badges = ApplicationModel.CurrentProfile.GetBadgesForLevel(levelData);
			if (badges != null) {
				foreach (var badge in badges) {
					btn.showBadgeCollected(badge.GetBadgeCollectableType(), true);
				}
			}
			
			//callback when selecting the level
			btn.onClicked += delegate(int index) {SelectLevel(index, true, true);};
			btn.UpdateVisualState();
		}

		// The sprite index is the pup enum's integer value.
		pupSprite.spriteID = (int) ApplicationModel.CurrentPup;
	}

	/// <summary>
	/// Rewinds the current tile to how it looked before this visit so the reveal can fill it in. If
	/// the special was just collected, its icon is emptied and the next tile is locked. Each newly
	/// collected badge is shown empty.
	/// </summary>
	protected void prepareProgress()
	{
		LevelProgress levelProgress = ApplicationModel.CachedProgress;
		LevelSelectButton currentButton = buttons[ApplicationModel.currentLevel];
		if(levelProgress.SpecialObjectCollected) {
			currentButton.specialCollected = false; // but the icon should disapear
			if(ApplicationModel.currentLevel < (buttons.Length-1)) {
				LevelSelectButton nextButton = buttons[ApplicationModel.currentLevel+1];
				nextButton.InteractionEnabled = false;
			}
		}
		foreach(BadgeCollectableType type in levelProgress.NewBadgesCollected) {
			// The badge for the current level is available to click but will be unfilled
			currentButton.showBadgeCollected(type, false);
		}
	}

	public void UpdateProgress()
	{
		LevelProgress levelProgress = ApplicationModel.CachedProgress;
		// Blocks the scene and the nav buttons for the whole reveal sequence.
		InteractionEnabled = false;
		// RevealBadges ends in RevealSpecial too, so the special feedback always runs last.
		Action callBackTriggeringAnimation = RevealSpecial; // Common operation at the end of either branch on the if/else
		if (levelProgress != null) {
			prepareProgress();
			
			if (levelProgress.NewBadgesCollected != null && levelProgress.NewBadgesCollected.Count > 0) {
				callBackTriggeringAnimation = RevealBadges;
			}
		}
		// Starts the chosen sequence after one second.
		Utility.PerformAction(this, 1f, callBackTriggeringAnimation, string.Empty);
	}
	private void RevealSpecial() {
		LevelProgress levelProgress = ApplicationModel.CachedProgress;
		LevelSelectButton currentButton = buttons[ApplicationModel.currentLevel];
		LevelScoreData levelData = levelDataList[ApplicationModel.currentLevel];
		List<object> additionalInfo = new List<object>();

		// Every branch below passes this callback along, so onProgressComplete finishes the
		// sequence.
		additionalInfo.Add(
			new TimedAction(onProgressComplete, 1));
        additionalInfo.Add(ApplicationModel.CurrentPup.ToString().ToLower());
        	additionalInfo.Add(true);


		Debug.Log("Special Object Feedback Logic:");
		if (levelProgress != null && levelProgress.SpecialObjectCollected) {
			Debug.Log("Collected 1st time");
			additionalInfo.Add("unlockNextLevel");
			// True for level indices 0 to 3.
			additionalInfo.Add((ApplicationModel.currentLevel < 4));
			AudioManager.Play("OnSuccess", 10, additionalInfo.ToArray());
			currentButton.revealSpecial(0);
		} else if (!levelData.SpecialObjectCollected) {
			Debug.Log("Never collected");
			AudioManager.Play("OnFail", 10, additionalInfo.ToArray());
		} else if (levelData.SpecialObjectCollected) {
			Debug.Log("Collected previously");
			AudioManager.Play("OnSuccessReplay", 10, additionalInfo.ToArray());
		} else {
			Debug.Log("I DON'T KNOW WHAT TO SAY");
			
		}
	}

	private void RevealBadges()
	{
		LevelProgress levelProgress = ApplicationModel.CachedProgress;
		// The intro line depends on how many badges are new; both lines then start
		// RevealBadgeRecursive.
		if (levelProgress.NewBadgesCollected.Count > 1) {
			AudioManager.Play("EarnMultipleBadges", 10, new TimedAction(RevealBadgeRecursive, 1)); 

		} else {
			AudioManager.Play("EarnSingleBadge", 10, new TimedAction(RevealBadgeRecursive, 1)); 

		}
	}

	/// <summary>
	/// Consumes NewBadgesCollected from the front. Each call removes one badge, animates it and
	/// plays OnCollectBadge, with a callback back to this method while badges remain, or to
	/// OnBadgeRevealComplete after the last one. For example, two new badges take two calls and
	/// then RevealSpecial; the cached list ends up empty.
	/// </summary>
	private void RevealBadgeRecursive() {
		AudioManager.Play("sfx_special");

		LevelProgress levelProgress = ApplicationModel.CachedProgress;
		LevelSelectButton currentButton = buttons[ApplicationModel.currentLevel];
		if (levelProgress.NewBadgesCollected != null && levelProgress.NewBadgesCollected.Count > 0) {
			var currentBadgeType = levelProgress.NewBadgesCollected[0];
			levelProgress.NewBadgesCollected.RemoveAt(0);
			currentButton.revealBadge(currentBadgeType, 0);

			var additionalInfo = new List<object>();
			if(levelProgress.NewBadgesCollected.Count >0) {
				// This badge is not the last one
				additionalInfo.Add(
					new TimedAction(RevealBadgeRecursive, 1));
			} else {
				// This badge is the last one
				additionalInfo.Add(
					new TimedAction(OnBadgeRevealComplete, 1));
			}
			additionalInfo.Add(currentBadgeType.ToString());
			additionalInfo.Add(true);
			
			AudioManager.Play("OnCollectBadge", 10, additionalInfo.ToArray());
		}
	}
	private void OnBadgeRevealComplete()
	{
		RevealSpecial();
	}

	/// <summary>
	/// When all specials are collected, control passes to the scene controller after one second.
	/// Otherwise input reopens and a level is selected. Either way the cached progress is cleared
	/// at the end, so the reveal does not replay.
	/// </summary>
	private void onProgressComplete()
	{
		LevelProgress levelProgress = ApplicationModel.CachedProgress;
        if (ApplicationModel.AllSpecialsCollected(ApplicationModel.CurrentPup))
        {
            Utility.PerformAction(this, 1f, delegate()
            {
                if ((sceneController != null)) {
					sceneController.OnAllLevelsCompleted();
				}
            }, string.Empty);
		}
		else
		{
			InteractionEnabled = true;
			// For example, when currentLevel 1 has its special just collected, index 2 becomes the
			// tile that is enabled and selected.
			var newLevelIndex = levelProgress != null && levelProgress.SpecialObjectCollected ? ApplicationModel.currentLevel +1 : ApplicationModel.currentLevel;
			
			buttons[newLevelIndex].InteractionEnabled = true;
			DeviceBackButtonManager.AllowBackButtonExecute = true;
			SelectLevel(newLevelIndex, false, false);
		}
		if (!AudioManager.IsUsingTemporaryTimeoutTrigger())
        {
            AudioTimeoutTrigger triggerVO = AudioManager.CreateTemporaryTimeoutTrigger(true);
            triggerVO.timeoutAudioID = "play_mobile";
            triggerVO.delay = 10;
        }

		AudioManager.TimeoutEnabled = true;
		ApplicationModel.ClearLevelProgress();
	}

	/// <summary>
	/// Stores the index in the model and can play the one-based line pupprogress_n. The selected
	/// tile moves forward to z -1.1. A tile is clickable only when it is unselected and below
	/// availableLevels; for example, with availableLevels 3, selecting 1 leaves tiles 0 and 2
	/// clickable.
	/// </summary>
	public void SelectLevel(int levelIndex, bool playVO = true, bool playSfx = false)
	{
			ApplicationModel.currentLevel = levelIndex;
			if(playVO) {
				AudioManager.Play("pupprogress_" + (1 + levelIndex), 10);
			}
			if(playSfx) {
				AudioManager.Play("sfx_confirm");
			}


			for(var i=0; i<buttons.Length; i++)
			{
				var btn = buttons[i];
				btn.Selected = i == levelIndex;

				var zPos = btn.transform.localPosition;
				zPos.z = i == levelIndex ? -1.1f : -1.0f;

				btn.transform.localPosition = zPos;

				btn.InteractionEnabled = (i != levelIndex) && (i < availableLevels);
			}
	}

	#endregion


	#region UI Events

	protected bool InteractionEnabled
	{
		set
		{
			// Unlike the click handlers, this setter does not check sceneController for null.
			sceneController.InteractionEnabled = value;
			foreach(ButtonAnimation btn in navButtons)
			{
				btn.InteractionEnabled = value;
			}
		}
	}

	public void OnPlayClicked()
	{
		AudioManager.Play("sfx_confirm");
		if(sceneController != null)
		{
			sceneController.OnLevelSelected();
		}
	}

	public void OnBackClicked()
	{
		// Ignores repeat taps after the first navigation.
		if(didNavigateAway)
		{
			return;
		}

		didNavigateAway = true;
		AudioManager.Stop("vox");
		AudioManager.Play("sfx_select");

		if(sceneController != null)
		{
			sceneController.OnBackTapped();
		}
	}

	public void OnForwardClicked()
	{
		if(didNavigateAway)
		{
			return;
		}

		didNavigateAway = true;
		AudioManager.Stop("vox");
		AudioManager.Play("sfx_select");

		if(sceneController != null)
		{
			// Blocks the device back button while moving to achievements.
			DeviceBackButtonManager.AllowBackButtonExecute = false;
			sceneController.ShowAchievements();
		}
	}

	#endregion

}
