/*
 * Runs a trigger-driven tutorial on the player: each OnTutorialStageTriggered call alternately
 * enters or exits the current stage, stepping through NONE, HORIZONTAL_SWIPE, VERTICAL_SWIPE, then
 * COMPLETE. Entering a stage allows interaction with one axis locked and plays a prompt. Exiting
 * blocks interaction, releases the lock, halts movement and advances the stage. BeginTutorial must
 * run first to store the completion callback and block interaction.
 */
using UnityEngine;
using System;

public class TutorialController : MonoBehaviour {
	
	protected static TutorialController instance = null;
	
	public static TutorialController Instance {
		get { return instance; }
	}
	
	public float swipeDistance = 50;
	
	protected TouchController touchController;
	protected DogController player;

	protected Action tutorialCompletedCallback;
	
	protected Vector3 initialTapPosition = Vector2.zero;
	
	protected enum TutorialStage {
		NONE,
		HORIZONTAL_SWIPE,
		VERTICAL_SWIPE,
		COMPLETE
	};
	
	protected TutorialStage currentStage;
	
	protected bool inStage = false;
	
	public void Awake() {
		touchController = GameObject.FindObjectOfType<TouchController>();
		player = GameObject.FindObjectOfType<DogController>();
		
		// The latest Awake wins the static instance.
		instance = this;
		
		if (touchController == null)
		{
			Debug.LogWarning("Tutorial controller unable to find touch controller.");
		}
		
		if (player == null)
		{
			Debug.LogWarning("Tutorial controller unable to find player controller.");
		}
	}
	
	public void BeginTutorial(Action completionCallback)
	{
		// Without both dependencies, the stage is not reset and no callback is stored.
		if (touchController == null || player == null)
		{
			Debug.LogWarning("Unable to start tutorial; missing dependancy.");
			return;
		}
		
		Debug.Log("Starting tutorial...");

		tutorialCompletedCallback = completionCallback;
		
		player.interactionAllowed = false;
		currentStage = TutorialStage.NONE;
	}
	
	public void OnTutorialStageTriggered()
	{
		// Seven calls reach completion: entering and exiting each of NONE, HORIZONTAL_SWIPE and
		// VERTICAL_SWIPE, then entering COMPLETE fires the callback.
		if (!inStage)
		{
			TutorialStageEntered();
		}
		else
		{
			TutorialStageExited();
		}
	}
	
	protected void TutorialStageEntered()
	{
		inStage = true;
		
		Debug.Log("Entered stage " + currentStage);
		
		switch (currentStage)
		{
			case TutorialStage.NONE:
				player.interactionAllowed = true;
				// Locking x leaves only vertical movement for the first stage.
				player.lockXMovement = true;
                AudioManager.Play("tut_1");
                break;
			
			case TutorialStage.HORIZONTAL_SWIPE:
                player.canMoveForward = false;
                player.interactionAllowed = true;
                
				player.lockYMovement = true;
                
                AudioManager.Play("tut_2");
                break;
			
			case TutorialStage.VERTICAL_SWIPE:
                player.canMoveForward = false;
                
				player.interactionAllowed = true;
				player.lockXMovement = true;
                AudioManager.Play("tut_1");
                break;
			
			case TutorialStage.COMPLETE:
				TutorialComplete();
				break;
		}
	}
	
	protected void TutorialStageExited()
	{
		inStage = false;
		
		Debug.Log("Exited stage " + currentStage);
        
		switch (currentStage)
		{
			case TutorialStage.NONE:
				player.interactionAllowed = false;
				player.lockXMovement = false;
				player.HaltXYMovement();
				// The player is recentred before the next stage.
				player.MoveToPosition(Vector2.zero);

				currentStage = TutorialStage.HORIZONTAL_SWIPE;
				break;
			
			case TutorialStage.HORIZONTAL_SWIPE:
                player.canMoveForward = true;
                
				player.interactionAllowed = false;
				player.lockYMovement = false;
				player.HaltXYMovement();

				currentStage = TutorialStage.VERTICAL_SWIPE;
				break;
			
			case TutorialStage.VERTICAL_SWIPE:
                player.canMoveForward = true;
                
				player.interactionAllowed = false;
				player.lockXMovement = false;
				player.HaltXYMovement();

				currentStage = TutorialStage.COMPLETE;
				break;
		}

        // Plays after every exit, including an exit from COMPLETE, which changes no stage.
        AudioManager.Play("tut_correct_group");
    }
	
	/// <summary>
	/// Clears every lock the stages set and leaves the stage at COMPLETE before calling back.
	/// </summary>
	protected void TutorialComplete()
	{
		Debug.Log("Tutorial complete.");
		player.canMoveForward = true;
		
		player.interactionAllowed = true;
		player.lockXMovement = false;
		player.lockYMovement = false;
		
		currentStage = TutorialStage.COMPLETE;
		
		if (tutorialCompletedCallback != null)
		{
			tutorialCompletedCallback();
		}
		
	}
}
