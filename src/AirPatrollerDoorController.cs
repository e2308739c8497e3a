/*
 * Rotates this object about its local X axis from closed (0) to open (-42 degrees) over the
 * duration passed to OpenDoor, with Update advancing the motion each frame.
 */
using UnityEngine;

public class AirPatrollerDoorController : MonoBehaviour
{
	const float doorOpen = -42f;
	const float doorClosed = 0f;
	float openTimer;
	float openDuration;
	bool opening;

	public void OpenDoor(float duration)
	{
		openDuration = duration;
		opening = true;

		AudioManager.Play("DoorsOpen");
	}

	protected void Update()
	{
		if (opening)
		{
			openTimer += Time.deltaTime;
			if (openTimer < openDuration)
			{
				// The eased 0..1 progress picks the angle: at the halfway point of the duration
				// the quad in-out curve gives 0.5, so the door sits at -21 degrees.
				transform.localEulerAngles = new Vector3(Mathf.Lerp(doorClosed, doorOpen, EasingUtility.QuadInOut(openTimer, openDuration)), 0, 0);
			}
			else
			{
				// Once the duration has passed, the angle snaps to fully open and the animation
				// stops.
				transform.localEulerAngles = new Vector3(doorOpen, 0, 0);
				opening = false;
			}
		}
	}
}
