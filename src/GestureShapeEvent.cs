using UnityEngine;

/// <summary>
/// Runs one shape-tracing event: slows global time to a stop while the shape is traced, then speeds
/// it back up, flies the special object into the progress UI and destroys itself once both time is
/// back to 1 and the flight is done.
/// </summary>
public class GestureShapeEvent : MonoBehaviour
{
	public const float minTimeValue = 0.0f; // the minimum value TimeControl.GlobalTime can be

    public const float minTimeFloorThreshold = 0.05f; // if TimeControl.GlobalTime falls below this value then set it to minTimeValue - prevents
                                                      // floating point errors from causing the global timer to never quite reach slow motion values

	public static bool gestureEventActive = false;// a flag for other systems to use

	[HideInInspector]
	public GameObject specialObject; // the special object that will be tracked to the progress UI

	private bool isMovingSpecialObject = false; // flags whether the special object is curently moving on screen
	private FollowCam cam; // a reference to the main game camera
	private GestureShapeSpawner gestureSpawner; // a reference to the gesture shape spawner
	private GestureShape shape; // a reference to the spawned shape
	
	private bool interactionComplete = false; // flags whether the shape interaction has just been completed
	private bool doUpdate = false; // flags whether the update() method should run

	private GameSceneController sceneController; // a reference to the game scene controller
	private ProgressUiManager progressUiManager; // a reference to the progress ui manager
	private DogController dog; // a reference to the dog controller so we can set it off again afterwards

	private HeadLookIK customIK; // cached reference to a IK component on the dog' head
	
	public void Awake()
	{
		sceneController = Object.FindObjectOfType<GameSceneController>();
		progressUiManager = Object.FindObjectOfType<ProgressUiManager>();
		dog = Object.FindObjectOfType<DogController>();
		
		gestureSpawner = Object.FindObjectOfType<GestureShapeSpawner>();
		cam = Object.FindObjectOfType<FollowCam>();
		
		customIK = dog.GetComponentInChildren<HeadLookIK>();
	}

	void Start()
	{
		gestureEventActive = true;

		// halt the dog's movement and update which contrails are active (so no contrail goes behind the dog when he stops)
		dog.interactionAllowed = false;
		dog.contrails[0].StopTrail();
		dog.contrails[1].StopTrail();

		doUpdate = true;
		
		AnimationUtility.PlayOneShotBool(dog.anim, "TurnToCamera", true, "turn_to_camera", "Base Layer", this);
		
		// The one second delay lets the turn-to-camera animation play before the shape appears and
		// the camera switches.
		Utility.PerformAction(this, 1.0f, delegate() {
			
			shape = gestureSpawner.SpawnGestureShape();

			cam.state = CameraState.Gesture;
			
			// The head only follows the shape when the dog has a HeadLookIK; screen space is
			// needed because the shape lives under the UI camera.
			if(customIK != null)
			{
				// set custom IK
				customIK.lookAt = shape.progressTransform;
				
				customIK.ikActive = true;
				customIK.screenSpace = true;
				customIK.screenSpaceCamera = gestureSpawner.uiCam;
			}
			
			PlayInstructionVo();
			AudioManager.ChangeChannelVolume("music", 0);
			AudioManager.Play("music_tracing_loop");

		});
	}

	void OnDestroy()
	{
		gestureEventActive = false; // flags to other scripts that the event is no longer active
	}

	protected void Update()
	{
		if(doUpdate)
		{
			if(!interactionComplete)
			{
                // Time drains at 0.5 per second, so from 1 it reaches the floor in just under two
                // seconds of real time.
                if (TimeControl.GlobalTime > 0)
                {
				    TimeControl.GlobalTime -= 0.5f * Time.deltaTime;
				
				    // Snapping to minTimeValue makes the later "== 1" style checks and slow-motion
				    // logic see an exact value instead of a tiny remainder.
				    if(TimeControl.GlobalTime < minTimeFloorThreshold) TimeControl.GlobalTime = minTimeValue;
                }
			}
			else
			{
                if (TimeControl.GlobalTime < 1)
                {
				    // Recovery is ten times faster than the slowdown: from 0 it takes about 0.2
				    // seconds to reach 1.
				    TimeControl.GlobalTime += 5.0f * Time.deltaTime;
				
				    // Clamping to exactly 1 is required, because both completion checks compare
				    // GlobalTime with 1 by equality.
				    if(TimeControl.GlobalTime > 1) TimeControl.GlobalTime = 1;
                }

                // The event ends from whichever finishes last: this check covers the flight ending
                // first, OnSpecialObjectMovementComplete covers time recovering first.
                if (TimeControl.GlobalTime == 1 && !isMovingSpecialObject)
                {
                    OnEventComplete();
                }
			}

            // OnInteractionComplete destroys the shape, so on later frames this test sees a
            // destroyed object and does not fire again.
            if (shape != null && shape.isComplete)
			{
				OnInteractionComplete();
			}
		}
	}
	
	/// <summary>
	/// Plays the tracing instructions; level 0 adds an intro line and the pup's object line before
	/// the shape prompt. Chained callbacks keep the clips in order.
	/// </summary>
	protected void PlayInstructionVo()
	{
		// Stays empty for any pup not listed, so that clip key is empty.
		string objectKey = string.Empty;
		if(ApplicationModel.CurrentPup == Puppy.Chase)
			objectKey = "global_object_single_2";
		else if(ApplicationModel.CurrentPup == Puppy.Marshall)
			objectKey = "global_object_single_6";
		else if(ApplicationModel.CurrentPup == Puppy.Rocky)
			objectKey = "global_object_single_1";
		else if(ApplicationModel.CurrentPup == Puppy.Rubble)
			objectKey = "global_object_single_5";
		else if(ApplicationModel.CurrentPup == Puppy.Skye)
			objectKey = "global_object_single_3";
		else if(ApplicationModel.CurrentPup == Puppy.Zuma)
			objectKey = "global_object_single_4";
		
		string shapeKey = shape.voKey;

		if(ApplicationModel.currentLevel == 0)
		{
			AudioManager.Play("trace_1", 1, new TimedAction(()=>{
				AudioManager.Play(objectKey, 1, new TimedAction(()=>{
					AudioManager.Play("trace_2", 1, new TimedAction(()=>{
						
						Debug.Log("shape VO: " + shapeKey);
						AudioManager.Play(shapeKey);
						
						// While the trigger is active, the shape prompt is repeated after ten
						// seconds of silence; it is swapped back by RestoreTemporaryTimeoutTrigger
						// on completion.
						AudioTimeoutTrigger instructionTimeout = AudioManager.CreateTemporaryTimeoutTrigger();
						instructionTimeout.timeoutAudioID = "trace_2";
						instructionTimeout.delay = 10.0f;
						instructionTimeout.priority = 1;
						instructionTimeout.callbacks.Add(new TimedAction(()=> {
							AudioManager.Play(shapeKey);
							AudioManager.GetTimeoutTrigger().Reset();
						}, 1));
						AudioManager.TimeoutEnabled = true;
						
					}, 1));
				}, 1));
			}, 1));
		}
		else
		{
			AudioManager.Play("trace_2", 1, new TimedAction(()=>{
				
				Debug.Log("shape VO: " + shapeKey);
				AudioManager.Play(shapeKey);
				
				AudioTimeoutTrigger instructionTimeout = AudioManager.CreateTemporaryTimeoutTrigger();
				instructionTimeout.timeoutAudioID = "trace_2";
				instructionTimeout.delay = 10.0f;
				instructionTimeout.priority = 1;
				instructionTimeout.callbacks.Add(new TimedAction(()=> {
					AudioManager.Play(shapeKey);
					AudioManager.GetTimeoutTrigger().Reset();
				}, 1));
				AudioManager.TimeoutEnabled = true;
				
			}, 1));
		}
	}

	/// <summary>
	/// Called once when the shape reports completion: restores camera and dog, starts the reward
	/// flight and marks the interaction complete.
	/// </summary>
	protected void OnInteractionComplete()
	{
        cam.state = CameraState.Normal;

        AnimationUtility.PlayOneShotBool(dog.anim, "TurnBack", true, "turn_back", "Base Layer", dog);
        // The dog boosts off again only after two seconds, giving the turn-back animation time to
        // play.
        Utility.PerformAction(this, 2.0f, delegate() {

            dog.StartBoost();
            dog.interactionAllowed = true;
			
		});

        if (customIK != null)
        {
            // reset custom IK
            customIK.lookAt = null;
            customIK.ikActive = false;
        }

		// flick the special object into the progress UI
		specialObject.transform.SetParent(progressUiManager.specialObjectCollectStartTransform.parent, true);
		specialObject.transform.position = progressUiManager.specialObjectCollectStartTransform.position;
		specialObject.transform.localScale = progressUiManager.specialObjectCollectStartTransform.localScale;
		Utility.SetLayerRecursive(specialObject, LayerMask.NameToLayer("UI"));
		specialObject.SetActive(true);
		
		iTween.MoveTo(specialObject, iTween.Hash("position", progressUiManager.activeProgressUi.specialObjectCollectEndTransform.position, 
		                                   "time", 2.0f, 
                                           "delay", 0.5f,
                                           "oncomplete", "OnSpecialObjectMovementComplete",
                                           "oncompletetarget", gameObject));
		iTween.ScaleTo(specialObject, iTween.Hash("scale", progressUiManager.activeProgressUi.specialObjectCollectEndTransform.localScale, 
		                                   "time", 2.0f,
                                           "delay", 0.5f));
		
		// Set before the flight can finish so Update does not end the event while the object is
		// still moving.
		isMovingSpecialObject = true;
		// Ends the instructions still playing, so their callbacks make no prompt trigger after this.
		AudioManager.Stop("vox");
		AudioManager.RestoreTemporaryTimeoutTrigger();
		AudioManager.Play("trace_success");
		AudioManager.Stop("tracing_music");
		AudioManager.Play("music_tracing_end_stinger", 0, new TimedAction(()=>{
			AudioManager.ChangeChannelVolume("music", 1);
		}, 1));
		
		interactionComplete = true;
		
		Destroy(shape.gameObject);
	}

	/// <summary>
	/// iTween oncomplete target for the reward flight.
	/// </summary>
	protected void OnSpecialObjectMovementComplete()
	{
		isMovingSpecialObject = false;
		Destroy (specialObject);
		
		sceneController.OnCollectSpecialObjectComplete();
		
        if (TimeControl.GlobalTime == 1)
        {
		    OnEventComplete();
        }
	}

	protected void OnEventComplete()
	{
		// Cleared here as well as in OnDestroy so other scripts see the change this frame, before
		// the deferred destroy runs.
		gestureEventActive = false; // flags to other scripts that the event is no longer active
		
		Destroy(gameObject);
	}
}
