using UnityEngine;
using System;

public class AirPatrollerIntroController : MonoBehaviour {

	public Action IntroCompleteEvent;
	public GameObject skipButton;
	
	
	/// <summary>
	/// Intro audio starts at 10 seconds and completion fires at 13.25 seconds, unless the movie
	/// clip completes first.
	/// </summary>
	protected void Start(){
		Utility.PerformAction(this, 10f, () => {
			AudioManager.Play("Intro");
		});
		Utility.PerformAction(this, 13.25f, OnIntroComplete, "complete");
		
		AudioManager.Play("Airpatroller");

		//Enable Skip Button if not FirstPlay (The game has an intro)
		skipButton.SetActive(false);
		// The skip button only shows once a full intro has been played.
		if (!ApplicationModel.CurrentProfile.IntroFirstPlay) {
			skipButton.SetActive(true);
		}

	}
	
	// Called from 'Airpatroller' intro MovieClip frame/event
	public void OnIntroComplete(){
		// Completing early (the clip's event, the skip button) stops the timed completion.
		Utility.CancelAction(this, "complete");
		ApplicationModel.CurrentProfile.IntroFirstPlay = false;
		AudioManager.Stop ("sfx");
		// Throws if nothing has subscribed to IntroCompleteEvent before completion.
		IntroCompleteEvent();
	}
}
