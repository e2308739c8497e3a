/*
 * Runs the level intro as a three-stage state machine driven from Update. PrepareIntro stops the
 * player moving forward and lifts it 15 units. StartIntro then moves the camera up and ahead,
 * attaches the air patroller to it and opens the patroller's door. START flies the camera back
 * toward the player for four seconds. TRANSITION eases the camera and player back to their
 * original relative offset and then resumes camera follow. COUNTDOWN invokes the completion
 * callback and removes this component. PrepareIntro must run before StartIntro, because the
 * transition reads the positions it stores.
 */
using UnityEngine;

public class IntroController : MonoBehaviour 
{
	const float moveDuration = 4.0f;
	const float doorDuration = 2.0f;
	const float transitionDuration = 1.0f;
	const float playerTransitionDelay = 0.25f;
	const float introDistance = 100.0f;
	const float airPatrollerHeight = 10.0f;
	const float endCallbackDelay = 0.0f;

	enum IntroState
	{
		NONE,
		START,
		TRANSITION,
		COUNTDOWN
	}

	private System.Action introCallback;

	private DogController player;
	private FollowCam gameCamera;
	private AirPatrollerDoorController doorController;
	private Transform airPatroller;

	private Vector3 initialPlayerPosition;
	private Vector3 initialCameraPosition;
	private Vector3 transitionCameraPosition;
	private Vector3 transitionPlayerPosition;

	private IntroState currentState;

	private float airSpeed;

	private float timer;

	private AirPatrollerSFX airPatrollerSFX;
	private VignetteController vignette;

	public void PrepareIntro()
	{
		player.canMoveForward = false;
		gameCamera.StopFollow();
		
		initialPlayerPosition = player.transform.position;
		transitionPlayerPosition = player.transform.position + (new Vector3(0.0f, 15.0f, 0.0f));
		player.transform.position = transitionPlayerPosition;
	}

	public void StartIntro(System.Action completeCallback)
	{
		initialCameraPosition = gameCamera.transform.position;
		introCallback = completeCallback;
		// Parenting makes the patroller move along with the camera.
		airPatroller.parent = gameCamera.transform;
		gameCamera.transform.position += new Vector3(0.0f, airPatrollerHeight, introDistance);
		timer = 0.0f;
		airSpeed = 25.0f;

		currentState = IntroState.START;

		airPatrollerSFX = Object.FindObjectOfType<AirPatrollerSFX>();
		if(airPatrollerSFX != null)
		{
			airPatrollerSFX.FadeTo(1.0f, 2.0f);
		}

		doorController.OpenDoor(doorDuration);
	}

	protected void Awake()
	{
		player = FindObjectOfType<DogController>();
		gameCamera = FindObjectOfType<FollowCam>();
		doorController = FindObjectOfType<AirPatrollerDoorController>();
		airPatroller = doorController.transform.parent;
		vignette = FindObjectOfType<VignetteController>();
	}

	protected void Update()
	{
		switch(currentState)
		{
			case IntroState.START:
	
				timer += Time.deltaTime;
				// At 25 units per second for 4 seconds, the camera covers the 100-unit
				// introDistance, ending roughly at its starting z.
				gameCamera.transform.position += new Vector3(0.0f, 0.0f, -airSpeed * Time.deltaTime);
				if(timer >= moveDuration)
				{
					transitionCameraPosition = gameCamera.transform.position;
					timer = 0.0f;

					vignette.targetAlpha = 0.5f;

					currentState = IntroState.TRANSITION;

					if(airPatrollerSFX != null)
					{
						airPatrollerSFX.FadeTo(0.0f, 4.0f);
						Utility.PerformAction(this, 2.0f, delegate {
							Object.Destroy(airPatrollerSFX.gameObject);
						});
					}
				}
			break;

			case IntroState.TRANSITION:
				
				timer += Time.deltaTime;
				player.canMoveForward = true;
				player.IsCutscene = true;
				
				airPatroller.position += new Vector3(0.0f, 0.0f, -airSpeed * Time.deltaTime);

				// Target is the camera's original offset from the player, but it follows the
				// player's current z because the player now moves forward.
				Vector3 cameraToPlayer = initialPlayerPosition - initialCameraPosition;
				Vector3 cameraTarget = initialPlayerPosition - cameraToPlayer;
				cameraTarget.z = player.transform.position.z - cameraToPlayer.z;

				gameCamera.transform.position = Vector3.Lerp(transitionCameraPosition, cameraTarget, EasingUtility.QuadInOut(timer, transitionDuration));
				Vector3 playerTarget = initialPlayerPosition;
				playerTarget.z = player.transform.position.z;
				// The player's ease starts playerTransitionDelay after the camera's, so this state
				// lasts 1.25 seconds.
				player.transform.position = Vector3.Lerp(transitionPlayerPosition, playerTarget, EasingUtility.QuadInOut(timer - playerTransitionDelay, transitionDuration));

				// Recomputed each frame; the value from the final frame becomes the follow
				// distance.
				float followDistance = (player.transform.position.z - gameCamera.transform.position.z);

				if(timer >= transitionDuration + playerTransitionDelay)
				{
					player.IsCutscene = false;
					gameCamera.StartFollow(followDistance);
					Destroy(airPatroller.gameObject);
					timer = 0.0f;

					currentState = IntroState.COUNTDOWN;
				}
			break;

			case IntroState.COUNTDOWN:
				
				timer += Time.deltaTime;
				if(timer >= endCallbackDelay)
				{
					if(introCallback != null)
					{
						introCallback();
					}

					// Removes only this component, not its GameObject.
					Destroy(this);
				}
			break;
		}
	}
}
