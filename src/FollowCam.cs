/*
 * Moves a follow camera from its own Update. Outside the cutscene state it tracks the dog at a
 * fixed z distance, and above a speed threshold it pulls closer and narrows the field of view. It
 * then fades a radial blur and toggles the speed-line strips according to the camera state.
 * StartFollow must run first, because it finds the dog, camera and blur that Update reads.
 */
using UnityEngine;


public class FollowCam : MonoBehaviour
{
    [HideInInspector]
    public bool isCutscene;
    public StripSpawner goFasterLines;
    public RadialBlur radialBlur;

    public CameraState state = CameraState.Normal;

    public const float maxBlurStrengthGesture = 7f;
    public const float maxBlurStrengthBoost = 5f;

    public const float normalFOV = 57.3f;
    public const float boostFOV = 47f;

    DogController dog;
    bool following;
    Vector3 initialPos;
    float initialDistance;
    float currentSpeedMod;
    Camera cam;

    private float targetFOV = 0f;

    protected void Start()
    {
        goFasterLines.enabled = false;
    }

    public void StartFollow(float distance)
    {
        targetFOV = normalFOV;

        dog = FindObjectOfType<DogController>();
        cam = GetComponent<Camera>();
        radialBlur = GetComponent<RadialBlur>();
        radialBlur.enabled = false;

        initialPos = transform.position;
        initialDistance = distance;

        state = CameraState.Normal;
    }

    public void StopFollow()
    {
        state = CameraState.Cutscene;
    }

    void Update()
    {


		if (state != CameraState.Cutscene)
		{
			// The dog's position is added to the starting position, scaled by 0.9 once the global
			// time scale reaches 0.63.
			var newPos = initialPos + dog.transform.position * (TimeControl.GlobalTime < 0.63f ? 1f : 0.9f);

	        newPos = Vector3.Lerp(transform.position, newPos, Time.deltaTime * 6 * TimeControl.GlobalTime);
	        
			if (isCutscene)
	            newPos = transform.position;
	            
			// Depth is always pinned to the dog's z minus the follow distance, even when
			// isCutscene freezes the rest of the position.
			newPos.z = dog.transform.position.z - initialDistance;
	        
			float speedMod = 0f;   
	        
			if (dog.Speed > 35f)
	        {
	            // Speeds from 35 to 50 map onto 0 to 1. For example, speed 42.5 gives 0.5, a field
	            // of view halfway between 57.3 and 47, and a pull-in of 0.3 times the distance.
	            // Above 50 the value exceeds 1: the field-of-view lerp clamps, but the pull-in
	            // keeps growing.
	            var power = (dog.Speed - 35f) / (50f - 35f);
	            targetFOV = Mathf.Lerp(normalFOV, boostFOV, power);
	            speedMod = -(initialDistance * power * 0.6f);
	        }
	        else
	            targetFOV = normalFOV;

	        cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, targetFOV, Time.deltaTime);
	        
			currentSpeedMod = Mathf.Lerp(currentSpeedMod, speedMod, Time.deltaTime * 5);
	        newPos.z += currentSpeedMod;

	        transform.position = newPos;
		}

        // Gesture uses the stronger blur cap. Every other state uses the boost cap, including
        // while the blur fades out.
        float blurMax = state == CameraState.Gesture ? maxBlurStrengthGesture : maxBlurStrengthBoost;

        if (state == CameraState.Gesture ||
            state == CameraState.Boosting ||
            state == CameraState.SpecialMove)
        {
            if (!radialBlur.enabled)
            {
                radialBlur.enabled = true;
            }

            if (radialBlur.blurStrength < blurMax)
            {
                radialBlur.blurStrength = Utility.LerpRange(0f, blurMax, 1f, 0f, TimeControl.GlobalTime);

                if (radialBlur.blurStrength >= blurMax)
                {
                    radialBlur.blurStrength = blurMax;
                }
            }
        }
        else
        {
            if (radialBlur.enabled)
            {
                radialBlur.blurStrength = Utility.LerpRange(blurMax, 0f, 0f, 1f, TimeControl.GlobalTime);

                if (radialBlur.blurStrength <= 0f)
                {
                    radialBlur.blurStrength = 0f;
                    radialBlur.enabled = false;
                }
            }
        }

        HandleGoFasterLines();
    }

    void HandleGoFasterLines()
    {
        if (state == CameraState.Boosting)
        {
            if (!goFasterLines.enabled)
            {
                goFasterLines.enabled = true;
            }
        }
        else
        {
            if (goFasterLines.enabled)
            {
                goFasterLines.enabled = false;
            }
        }
    }
}
