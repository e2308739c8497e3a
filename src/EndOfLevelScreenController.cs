/*
 * Shows how many special objects the current pup has collected across its levels, out of five,
 * with narrated audio. Start counts levels whose score data has the special object and picks a
 * path. In the game scene with a new collect, it fills all but the last slot and animates the new
 * one after a second while a counting sequence plays. In the game scene otherwise, it shows the
 * tally and plays replay narration. After the pup select or loading scene, it plays the level
 * intro and hands control back. Each audio step starts the next through TimedAction callbacks and
 * ends in ScreenComplete or OnIntroComplete.
 */
using UnityEngine;
using System.Linq;

public class EndOfLevelScreenController : MonoBehaviour {

	/// <summary>
	/// Parallel by index with originalItems: slot i shows either its progress indicator or its
	/// original object.
	/// </summary>
	public ProgressIndicator[] progressItems;
	public GameObject[] originalItems;
	public GameObject incompleteItem;
	public GameObject completeItem;
	
	public Canvas ryder;
	
	/// <summary>
	/// Entry n-1 is the graphic for the spoken number n.
	/// </summary>
	public GameObject[] numberObjects;
	
	private GameSceneController sceneController;
	private PupSelectSceneController pupSelectSceneController;
	private GameLoadingPupPadSceneController gameLoadingPupPadSceneController;
	
	public void Start()
	{
		this.InitRyder();
		this.ShowRyder(true);
		
		sceneController = FindObjectOfType<GameSceneController>();
		pupSelectSceneController = FindObjectOfType<PupSelectSceneController>();
		gameLoadingPupPadSceneController = FindObjectOfType<GameLoadingPupPadSceneController>();
		
		for(int i = 0; i < numberObjects.Length; i++)
		{
			numberObjects[i].SetActive(false);
		}
		
		System.Collections.Generic.List<LevelScoreData> scoreDatas = ApplicationModel.CurrentProfile.GetLevelScoreDataForPuppy(ApplicationModel.CurrentPup);
		int specialCollectableTotal = scoreDatas.Where(lsd=>lsd.SpecialObjectCollected).Count();
		// A null CachedProgress counts as no new collect.
		bool newSpecialCollected = ApplicationModel.CachedProgress != null && ApplicationModel.CachedProgress.SpecialObjectCollected;
		
		if(sceneController != null)
		{
			if(newSpecialCollected)
			{
				// Example: a total of 3 with a new collect shows slots 0 and 1 now. One second
				// later ShowNewProgress(3) fills slot 2 and animates it.
				this.ShowProgress(specialCollectableTotal-1);
				
				Utility.PerformAction(this, 1f, delegate() {
					
					this.ShowNewProgress(specialCollectableTotal);
				});
				
				PlayCollectedSequence(specialCollectableTotal);
			}
			else
			{
				this.ShowProgress(specialCollectableTotal);
				
				// On replay all numbers appear at once, without the spoken count.
				for(int i = 0; i < specialCollectableTotal; i++)
				{
					ShowNumber(i);
				}
				
				AudioManager.Play("payoff_replay", 0, new TimedAction(delegate() {
				
				AudioManager.Play(GetObjectKey(false), 0, new TimedAction(delegate() {
				    
						// Five or more collected plays the completion clip instead of the
						// remaining count.
						if(specialCollectableTotal >= 5)
						{
							PlayCompleteSequence();
						}
						else
						{
							PlayRemainingSequence(specialCollectableTotal);
						}
					}, 1));
					
				}, 1));
			}
		}
		else if(pupSelectSceneController != null || gameLoadingPupPadSceneController != null)
		{
			this.ShowProgress(specialCollectableTotal);
			
			Utility.PerformAction(this, 1f, this.PlayIntroSequence);
		}
		
		
		// Sets the complete and incomplete objects from the indicators right after ShowProgress;
		// PlayCompleteSequence refreshes them again.
		this.UpdateComplete();
	}
	
	/// <summary>
	/// Slot i is filled when i &lt; progressCount. For example, 2 with five slots fills 0–1 and
	/// leaves originals 2–4 active. originalItems may be null or shorter than progressItems.
	/// </summary>
	public void ShowProgress(int progressCount)
	{
		for(int i = 0; i < progressItems.Length; i++)
		{
			progressItems[i].ShowProgress(i < progressCount);
			
			if(originalItems != null && originalItems.Length > i)
			{
				originalItems[i].SetActive(i >= progressCount);
			}
		}
	}
	
	public void ShowNewProgress(int progressCount)
	{
		this.ShowProgress(progressCount);
		
		// Animates only the newest slot, which is index progressCount-1.
		progressItems[progressCount-1].AnimateProgress();
		
		AudioManager.Play("sfx_payoff");
	}
	
	public void ScreenComplete()
	{
		this.ShowRyder(false);
		
		if(sceneController != null)
		{
			sceneController.SceneComplete();
		}
	}
	
	/// <summary>
	/// Complete only when every indicator reports IsComplete; an empty array counts as complete.
	/// Either object may be unassigned.
	/// </summary>
	protected void UpdateComplete()
	{
		bool isComplete = true;
		
		foreach(ProgressIndicator prog in progressItems)
		{
			if(!prog.IsComplete)
			{
				isComplete = false;
				break;
			}
		}
		
		if(completeItem != null)
		{
			completeItem.SetActive(isComplete);
		}
		
		if(incompleteItem != null)
		{
			incompleteItem.SetActive(!isComplete);
		}
	}
	
	protected void PlayCollectedSequence(int specialCollectableTotal)
	{
		this.ShowRyder(true);
		
		// Singular path: the TimedAction with 0.78 shows the first number during payoff_1. The one
		// with 1 then plays the singular object name and the remaining sequence.
		if(specialCollectableTotal == 1)
		{
			var objParams = new System.Collections.Generic.List<object>();
			
			objParams.Add(new TimedAction(delegate() { ShowNumber(0); }, 0.78f));
			objParams.Add(new TimedAction(delegate() {
				
					AudioManager.Play(GetObjectKey(false), 0, new TimedAction(delegate() {
								    
						PlayRemainingSequence(specialCollectableTotal);	      
								
					}, 1f));
				      
				}, 1));
			
			AudioManager.Play("payoff_1", 0, objParams.ToArray());
			
		}
		else if(specialCollectableTotal > 1)
		{
			// Plural path: a pup-specific clip, then a spoken count from 1 to the total revealing
			// each number, then the plural object name. After that comes the completion clip or
			// the remaining count.
			AudioManager.Play("payoff_2_" + ApplicationModel.CurrentPup.ToString().ToLower(), 0, new TimedAction(delegate() {
			
			this.PlayCountingAudio(1, specialCollectableTotal, delegate() {
					
					AudioManager.Play(GetObjectKey(true), 0, new TimedAction(delegate() {
					    
						if(specialCollectableTotal >= 5)
						{
							PlayCompleteSequence();
						}
						else
						{
							PlayRemainingSequence(specialCollectableTotal);
						}
					}, 1));
					
				});
			      
			}, 1));
		}
	}
	
	protected void PlayRemainingSequence(int specialCollectableTotal)
	{
		// Example: a total of 3 gives remaining 2, which picks each pup's plural key and
		// "global_number_2". A remaining of 1 picks the singular key.
		int remaining = 5 - specialCollectableTotal;
		// Stays empty for a pup value outside the listed cases.
		string payoffRemainingObjectsKey = string.Empty;
		
		switch(ApplicationModel.CurrentPup)
		{
		case Puppy.Chase:
			if(remaining > 1)
			{
				payoffRemainingObjectsKey = "payoff_fossils_3_4";
			}
			else 
			{
				payoffRemainingObjectsKey = "payoff_fossil_2";
			}
			break;
		case Puppy.Marshall:
			if(remaining > 1)
			{
				payoffRemainingObjectsKey = "payoff_rocks_3_3";
			}
			else 
			{
				payoffRemainingObjectsKey = "payoff_rock_2";
			}
			break;
		case Puppy.Rocky:
			if(remaining > 1)
			{
				payoffRemainingObjectsKey = "payoff_cones_3_1";
			}
			else 
			{
				payoffRemainingObjectsKey = "payoff_cone_2";
			}
			break;
		case Puppy.Rubble:
			if(remaining > 1)
			{
				payoffRemainingObjectsKey = "payoff_bananas_3_6";
			}
			else 
			{
				payoffRemainingObjectsKey = "payoff_banana_2";
			}
			break;
		case Puppy.Skye:
			if(remaining > 1)
			{
				payoffRemainingObjectsKey = "payoff_wood_3_5";
			}
			else 
			{
				payoffRemainingObjectsKey = "payoff_log_2";
			}
			break;
		case Puppy.Zuma:
			if(remaining > 1)
			{
				payoffRemainingObjectsKey = "payoff_blocks_3_2";
			}
			else 
			{
				payoffRemainingObjectsKey = "payoff_block_2";
			}
			break;
		}
		
		// Three clips chained by completion: the remaining phrase, the number, the object key, and
		// then ScreenComplete.
		AudioManager.Play("payoff_remaining", 0, new TimedAction(delegate() {
			
			AudioManager.Play("global_number_" + remaining, 0, new TimedAction(delegate() {
					
					AudioManager.Play(payoffRemainingObjectsKey, 0, new TimedAction(this.ScreenComplete, 1));
					
				}, 1));
			
		}, 1));
	}
	
	protected void PlayCompleteSequence()
	{
		string completeKey = string.Empty;
		
		switch(ApplicationModel.CurrentPup)
		{
		case Puppy.Chase:
			completeKey = "complete_dino";
			break;
		case Puppy.Marshall:
			completeKey = "complete_rocks";
			break;
		case Puppy.Rocky:
			completeKey = "complete_cones";
			break;
		case Puppy.Rubble:
			completeKey = "complete_bananas";
			break;
		case Puppy.Skye:
			completeKey = "complete_planks";
			break;
		case Puppy.Zuma:
			completeKey = "complete_iceblocks";
			break;
		}
		
		AudioManager.Play(completeKey, 0, new TimedAction(this.ScreenComplete, 1));
		
		this.UpdateComplete();
		
		FossilsCompleteAnimation completeAnimation = this.GetComponent<FossilsCompleteAnimation>();
		if(completeAnimation != null)
		{
			completeAnimation.Play();	
		}
	}
	
	
	/// <summary>
	/// Recursive. Each call reveals graphic number-1, speaks number, then calls itself with
	/// number+1. For example, 1 to 3 reveals entries 0, 1 and 2, then runs the callback once number
	/// reaches 4.
	/// </summary>
	protected void PlayCountingAudio(int number, int maxNumber, System.Action countCompleteCallback)
	{
		if(number > maxNumber)
		{
			countCompleteCallback();
		}
		else
		{
			this.ShowNumber(number-1);
			AudioManager.Play("global_number_" + number, 0, new TimedAction(delegate() {
				number++;
				PlayCountingAudio(number, maxNumber, countCompleteCallback);
				      
			}, 1));
		}
	}
	
	protected void PlayIntroSequence()
	{
		ShowRyder(true);
		
		var objParams = new System.Collections.Generic.List<object>();
		// Clip arguments: the lowercased pup name, true, and the action that runs OnIntroComplete.
		objParams.Add(ApplicationModel.CurrentPup.ToString().ToLower());
		objParams.Add(true);
		objParams.Add(new TimedAction(OnIntroComplete, 1));
		
		AudioManager.Play("PupLevelIntro", 10, objParams.ToArray());
	}
	
	protected void OnIntroComplete()
	{
		this.ShowRyder(false);
		
		// The pup select controller takes precedence when both scene controllers were found.
		if(pupSelectSceneController != null)
		{
			pupSelectSceneController.OnLevelSelected();
		}
		else if(gameLoadingPupPadSceneController != null)
		{
			gameLoadingPupPadSceneController.OnLevelIntroComplete();
		}
	}
	
	/// <summary>
	/// Returns null for any pup value outside the six cases.
	/// </summary>
	protected string GetObjectKey(bool isPlural)
	{
		switch(ApplicationModel.CurrentPup)
		{
		case Puppy.Chase:
			if(isPlural)
			{
				return "global_object_plural_2";
			}
			else 
			{
				return "global_object_single_2";
			}
		case Puppy.Marshall:
			if(isPlural)
			{
				return "global_object_plural_6";
			}
			else 
			{
				return "global_object_single_6";
			}
		case Puppy.Rocky:
			if(isPlural)
			{
				return "global_object_plural_1";
			}
			else 
			{
				return "global_object_single_1";
			}
		case Puppy.Rubble:
			if(isPlural)
			{
				return "global_object_plural_5";
			}
			else 
			{
				return "global_object_single_5";
			}
		case Puppy.Skye:
			if(isPlural)
			{
				return "global_object_plural_3";
			}
			else 
			{
				return "global_object_single_3";
			}
		case Puppy.Zuma:
			if(isPlural)
			{
				return "global_object_plural_4";
			}
			else 
			{
				return "global_object_single_4";
			}
		}
		
		return null;
	}
	
	protected void ShowNumber(int numberObjIndex)
	{
		GameObject numberObj = numberObjects[numberObjIndex];
		numberObj.SetActive(true);
		
		// The scale read here is the tween target, so the object must be at its resting scale when
		// this is called.
		Vector3 initialScale = numberObj.transform.localScale;
		numberObj.transform.localScale = Vector3.zero;
		
		iTween.ScaleTo(numberObj, iTween.Hash("scale", initialScale, "time", 0.25f, "easetype", iTween.EaseType.easeOutQuad));
	}
	
	protected void InitRyder()
	{
		if(this.ryder != null)
		{
			// When ryder is set, the scene needs a GameObject tagged PupPadCamera that carries a
			// Camera.
			GameObject pupPadCam = GameObject.FindGameObjectWithTag("PupPadCamera");
			Camera cam = pupPadCam.GetComponent<Camera>();
			ryder.worldCamera = cam;
			ryder.planeDistance = 5f;
		}
	}
	
	protected void ShowRyder(bool show)
	{
		if(this.ryder != null)
		{
			this.ryder.gameObject.SetActive(show);
		}
	}
}
