/*
 * Shows the current pup's achievement badges and can reveal newly earned ones in sequence. Start
 * locks every badge, unlocks the indexes saved in the profile, then locks again any indexes listed
 * in ApplicationModel.AchievementProgress so they can be revealed later. When there is progress,
 * the back button and touch are disabled, and after one second UpdateProgress plays an intro clip.
 * UpdateNextProgress then unlocks each new badge in turn, chained through audio completion
 * callbacks. OnUpdatedAllProgress clears the progress, turns touch back on and returns to level
 * select one second later.
 */
using UnityEngine;
using System;

public class AchievementScreenController : PupPadScreen {
	
	/// <summary>
	/// Indexed directly by achievement index from both the profile and the progress list, so the
	/// array must cover every index those lists can hold.
	/// </summary>
	public AchievementBadge[] badges;
	
	private PupSelectSceneController sceneController;
	
	private void Start()
	{
		this.Title = "achievements_" + ApplicationModel.CurrentPup.ToString().ToLower();
		
		base.UpdatePuppyImages();
		
		sceneController = GameObject.FindObjectOfType<PupSelectSceneController>();
		
		DeviceBackButtonManager.AllowBackButtonExecute = true;
		
		tk2dSpriteSwitcher[] spriteSwitchers = gameObject.GetComponentsInChildren<tk2dSpriteSwitcher>();
		
		foreach(tk2dSpriteSwitcher spriteSwitcher in spriteSwitchers)
		{
			// The pup enum's integer value is used as the sprite ID, so each switcher's sprite
			// order must follow the enum order.
			spriteSwitcher.spriteID = (int)ApplicationModel.CurrentPup;
		}
		
		// lock all
		foreach(AchievementBadge badge in badges)
		{
			badge.Lock();
		}
		
		// unlock earned
		var earned = ApplicationModel.CurrentProfile.GetAchievementIndexesForPup(ApplicationModel.CurrentPup);
		
		foreach (int i in earned) 
		{
			badges[i].Unlock();
		}
		
		// if progress, lock down any new achievements
		var progress = ApplicationModel.AchievementProgress;
		// The order of these three passes matters: lock all, unlock earned, then re-lock new ones.
		// A badge in both the earned and progress lists stays locked until its reveal.
		if(progress.Count > 0)
		{
			foreach(int p in progress)
			{
				badges[p].Lock();
			}
			
			DeviceBackButtonManager.AllowBackButtonExecute = false;
			this.InteractionEnabled = false;
			
			Utility.PerformAction(this, 1f, UpdateProgress);
		}
		
		AudioManager.TimeoutEnabled = false;
	}
	
	private void UpdateProgress()
	{
		
		var newAchievements = ApplicationModel.AchievementProgress;
		
		AudioManager.Play("reward_intro", 0, new TimedAction(delegate() {
			
			UpdateNextProgress(0, newAchievements);
			      
		}, 1));
	}
	
	/// <summary>
	/// Recurses once per new badge, and the next step starts only when the grouped clip's
	/// TimedAction fires. For example, progress [2, 5] unlocks badge 2, then badge 5, then reaches
	/// index 2 == Count and finishes. An empty list finishes at once.
	/// </summary>
	private void UpdateNextProgress(int achievementIndex, System.Collections.Generic.List<int> newAchievements)
	{
		if(achievementIndex >= newAchievements.Count)
		{
			OnUpdatedAllProgress();
		}
		else
		{
			badges[newAchievements[achievementIndex]].Unlock(true);
			    
			// Argument list for the grouped clip: a key name, the badge index, the lowercased pup
			// name, true, and the continuation action that advances to the next badge.
			var param = new System.Collections.Generic.List<object>();
			param.Add("achievementIndex");
			param.Add(newAchievements[achievementIndex]);
			param.Add(ApplicationModel.CurrentPup.ToString().ToLower());
			param.Add(true);
			
			param.Add(new TimedAction(delegate() {
				achievementIndex++;
				UpdateNextProgress(achievementIndex, newAchievements);	
			}, 1f));
			
			AudioManager.Play("sfx_badge");
			AudioManager.Play("achievement_unlocked_group", 1, param.ToArray());
		}
	}
	
	private void OnUpdatedAllProgress()
	{
		ApplicationModel.ClearAchievementProgress();
		
		this.InteractionEnabled = true;
		
		// Leaves automatically after the reveal, taking the same path as the back button.
		Utility.PerformAction(this, 1f, OnBackClicked);
	}
	
	public void OnBackClicked()
	{
		AudioManager.Play("sfx_select");
		
		// With no PupSelectSceneController in the scene, only the select sound plays and the
		// screen stays open.
		if(sceneController != null)
		{
			DeviceBackButtonManager.AllowBackButtonExecute = false;
			sceneController.ShowLevelSelect(true);
		}
	}
	
	/// <summary>
	/// Write-only. False shrinks and hides the child buttons through ButtonAnimation and stops
	/// badges taking touches; true re-activates the buttons.
	/// </summary>
	protected bool InteractionEnabled
	{
		set
		{
			ButtonAnimation[] animations = base.GetComponentsInChildren<ButtonAnimation>();
			foreach(ButtonAnimation animation in animations)
			{
				animation.InteractionEnabled = value;
			}
			foreach(AchievementBadge badge in badges)
			{
				badge.CanReceiveTouch = value;
			}
		}
	}
}
