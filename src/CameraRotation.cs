/*
 * Turns this object's yaw across targets laid out on an arc from startAngle to endAngle, driven by
 * touch drags and a damped spring. Drag events from the scene's TouchController set the angular
 * velocity. On release, OnTouchUp picks a target and SnapTo starts snapping; Update then pulls the
 * angle toward that target each frame until it settles and raises targetSnapCompleted. Start must
 * lay out the targets first, because that also sets the rotation limits.
 */
using UnityEngine;

public class CameraRotation : MonoBehaviour {


	public float rotationSpeed = 0.04f;
	public float overshootAngle = 10.0f; 
	public float layoutRadius = 5.0f;

	public float startAngle = -90; // start angle in degrees
	public float endAngle = 90;

	public Transform[] targets; // things we will snap to

	public event System.Action<int> targetSelected;
	public event System.Action<int> targetSnapCompleted;
	public event System.Action	onTargetDeselected;
	public event System.Action onTouchStarted;

	bool touchEnabled = false;

	public bool IsSnapping{get{return isSnapping;}}
	public bool IsDragging{get{return isDragging;}}
	
	// touch
	protected Vector3 touchStartPos;
	protected Vector3 lastTouchPos;

	// state control
	protected int currentTarget = -1;

	protected bool isSnapping = false;
	protected bool isDragging = false;

	// movement
	public float acceleration = 0.05f;
	public float damping = 0.8f;
	protected float maxAngle;
	protected float minAngle;
	/// <summary>
	/// Degrees added to the yaw per frame. Both drag input and the snap spring write it, and
	/// stopSnapping zeroes it, so a touch down halts the camera where it is.
	/// </summary>
	protected float rVelocity = 0f;

	// refs
	public Camera camera;

	#region MonoBehaviour Methods
	
	public void Start(){
		LayoutTargetsRadially();
		enableTouch();
	}

	public void Update () {
		if(isSnapping)
		{
			// With no stored target (-1), it snaps to whichever target the current angle is
			// nearest.
			int target = currentTarget > -1? currentTarget : findClosestTargetIndex();
			float idealAngle = angleToTarget(target);
			float deltaAngle  = idealAngle - CurrentAngle;

			// if we have no velocity and our angle is close enough to the target
			if(Mathf.Abs(deltaAngle) < 0.05 && Mathf.Abs(rVelocity) < 0.05)
			{
				CurrentAngle = idealAngle;
				stopSnapping();

				if(targetSnapCompleted != null)
					targetSnapCompleted(target);

			}
			else
			{
				// Spring step: with deltaAngle 10 and acceleration 0.05, starting from rest, the
				// velocity becomes 0.5; damping 0.8 below then leaves 0.4 degrees of turn this
				// frame.
				rVelocity += acceleration * deltaAngle;
			}
		}

		// Also runs while dragging, so drag input moves the camera here. The swipe velocity left
		// by SnapTo carries into the snap.
		if(rVelocity != 0)
		{
			rVelocity *= damping;
			float angleOut = CurrentAngle + rVelocity;
			// Keeps the angle within one turn, as CurrentAngle and the limits are.
			angleOut %= 360f;

			// Clamps to the arc widened by overshootAngle, so the spring can swing past the first
			// or last target.
			if(angleOut > maxAngle)
				angleOut = maxAngle;

			else if(angleOut < minAngle)
				angleOut = minAngle;

			CurrentAngle = angleOut;
		}	
	}

	#endregion
	#region Touch Deflectors

	public void enableTouch()
	{
		if(touchEnabled) return;
		touchEnabled = true;
		
		// Needs a TouchController in the scene; the handlers are added to its default touch
		// events.
		TouchController touchController = GameObject.FindObjectOfType<TouchController>();
		touchController.defaultTouchMoveHandler += OnTouchMove;
		touchController.defaultTouchUpHandler+= OnTouchUp;
		touchController.defaultTouchDownHandler+= OnTouchDown;
	}
	
	public void disableTouch()
	{
		if(!touchEnabled) return;
		touchEnabled = false;
		
		TouchController touchController = GameObject.FindObjectOfType<TouchController>();
		touchController.defaultTouchMoveHandler -= OnTouchMove;
		touchController.defaultTouchUpHandler-= OnTouchUp;
		touchController.defaultTouchDownHandler-= OnTouchDown;
	}
	
	public void OnTouchDown(TouchData touch)
	{
		touchStartPos = touch.position;
		lastTouchPos = touch.position;
		stopSnapping();
		
		if(onTouchStarted != null)
			onTouchStarted();
	}
	
	public void OnTouchMove(TouchData touch)
	{
		if(!isDragging) // if we're not dragging, check if the user has moved far enough to start dragging
		{
			float dragDist = (touch.position - touchStartPos).magnitude;
			
			// A drag starts once the finger has moved more than 1.5% of the screen width from
			// where it went down.
			if(dragDist/Screen.width > 0.015f)
				startDragging();
		}
		
		if(isDragging)
		{
			Vector3 touchMove = (touch.position - lastTouchPos)/Screen.width;
			// Velocity is set, not added, from the move since the last event as a fraction of
			// screen width. The sign is flipped, so the yaw turns against the finger's horizontal
			// motion.
			rVelocity = -rotationSpeed * touchMove.x;
		}
		
		lastTouchPos = touch.position;
	}
	
	public void OnTouchUp(TouchData touch)
	{
		if(isDragging)
		{
			stopDragging();
			float swipeMag = 0.7f;
			
			int closestTarget = findClosestTargetIndex();
			Debug.Log("onTouchUp : " + rVelocity);
			Debug.Log("closestTarget : " + closestTarget);

			Debug.Log ("rVelocity : " + rVelocity);
			// A release faster than 0.7 degrees per frame steps one target further in the swipe's
			// direction when the exact position already lies past the nearest target on that side.
			// For example, with five targets over -90..90 at angle 10, preciseTarget is 2.22 and
			// the nearest is 2, so a positive swipe picks 3.
			if(Mathf.Abs(rVelocity) > swipeMag)
			{
				float preciseTarget = NormalisedRotation * (targets.Length-1);
				Debug.Log("preciseTarget : " + preciseTarget);

				float dif = preciseTarget - closestTarget;

				if(dif > 0 && rVelocity > 0)
				{
					Debug.Log ("going right");
					closestTarget++;
				}
				else if(dif < 0 && rVelocity < 0)
				{
					closestTarget--;
					Debug.Log ("going left");
				}

				closestTarget = Mathf.Clamp(closestTarget, 0, targets.Length-1);
				
				
				
			}
			
			SnapTo(closestTarget);
			
			
		}
	}
	#endregion
	
	public int findClosestTargetIndex()
	{
		// Rounds the angle's offset from startAngle in target steps. For example, -90..90 with
		// five targets gives 45 degrees each, so 30 degrees maps to 2.67 and rounds to 3.
		int closestTarget = Mathf.RoundToInt((CurrentAngle - startAngle) / DegreesPerTarget);
		closestTarget = Mathf.Clamp(closestTarget, 0, targets.Length-1);
		
		return closestTarget;
	}

	#region API

	/// <summary>
	/// With immediate, it jumps to the target's angle and raises targetSnapCompleted at once.
	/// Otherwise it stores the target for Update's spring. targetSelected fires in both cases.
	/// </summary>
	public void SnapTo(int index, bool immediate = false)
	{
		if(targetSelected != null)
			targetSelected(index);
		
		if(immediate)
		{
			if(isSnapping)
				stopSnapping();

			CurrentAngle = angleToTarget(index);
			if(targetSnapCompleted != null)
				targetSnapCompleted(index);
		}
		else
		{
			currentTarget = index;
			startSnapping();
		}		
	}

	/// <summary>
	/// Points straight at a fractional position between targets, with no events raised; for
	/// example, 1.5 lands halfway between the second and third.
	/// </summary>
	public void PointToFloat(float index)
	{
		Debug.Log ("PointToFloat : " + index);
		if(isSnapping)
			stopSnapping();


		CurrentAngle = angleToTarget(index);
	}

	#endregion

	#region Utility
	private float angleToTarget(float targetIndex)
	{
		return startAngle + (targetIndex * (DegreesPerTarget));
	}

	private float NormalisedRotation
	{
		get
		{
			return (CurrentAngle-startAngle)/(endAngle-startAngle);
		}
	}
	#endregion

	#region Layout

	public void LayoutTargetsRadially()
	{
		CalculateRotationLimits();
		float currentAngle = startAngle;
		// Uses the same step as DegreesPerTarget. Each target is placed on a circle of
		// layoutRadius around the world origin, keeps its height, and gets its angle as yaw.
		float angleStep = (endAngle - startAngle) / (targets.Length - 1);

		for(int i = 0; i < targets.Length; i ++)
		{
			Transform target = targets[i];
			float rad =  currentAngle * Mathf.Deg2Rad;

			target.position = new Vector3(layoutRadius * Mathf.Sin(rad), target.transform.position.y, layoutRadius * Mathf.Cos(rad));
			target.rotation =  Quaternion.Euler(new Vector3(0.0f,currentAngle, 0.0f));

			currentAngle+=angleStep;
		}

	}

	private void CalculateRotationLimits()
	{
		// CurrentAngle reads back around startAngle..endAngle, so the limits need no wrapping;
		// swapped to keep min below max.
		maxAngle = endAngle + overshootAngle;

		minAngle = startAngle - overshootAngle;

		if(minAngle > maxAngle)
		{
			float temp = minAngle;
			minAngle = maxAngle;
			maxAngle = temp;
		}

	}
#endregion
	#region States

	private void startSnapping()
	{
		stopDragging();
		isSnapping = true;
	}

	private void stopSnapping()
	{
		currentTarget = -1;
		rVelocity = 0f;
		isSnapping = false;
	}

	private void startDragging()
	{
		// A drag overrides any snap in progress and announces that no target is selected.
		stopSnapping();
		if(onTargetDeselected != null)
			onTargetDeselected();

		isDragging = true;
	}
	
	private void stopDragging()
	{
		isDragging = false;
	}
	#endregion
	#region Properties
	/// <summary>
	/// Reads the yaw through eulerAngles, which Unity gives back in 0..360 rather than as set, so it
	/// is turned back to within half a turn of the middle of startAngle..endAngle (e.g. 270 reads
	/// -90 for -90..90).
	/// </summary>
	private float CurrentAngle
	{
		get
		{
			float middle = (startAngle + endAngle) / 2f;
			float angle = transform.rotation.eulerAngles.y;
			return angle > middle + 180f ? angle - 360f : angle < middle - 180f ? angle + 360f : angle;
		}
		set
		{
			Vector3 angle = transform.rotation.eulerAngles;
			angle.y = value;
			transform.rotation = Quaternion.Euler(angle);
		}
	}
	
	private float DegreesPerTarget
	{
		get
		{
			return (endAngle - startAngle) / (targets.Length-1);
		}
	}
	#endregion
}
