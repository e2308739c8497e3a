/*
 * Slides a UI element between its starting local position and that position plus offscreenOffset.
 * Summon and Dismiss only set a target state. Update starts a slide when the current state differs
 * from the target and, after slideTime, snaps to the end and flips the state. A target change
 * during a slide is seen only after it finishes.
 */
using UnityEngine;

public class SlideOnUIElement : MonoBehaviour
{
    public Vector3 offscreenOffset = Vector3.zero;

	public float slideTime = 1.0f;
	public bool startOnScreen = false;

    protected float timer = 0.0f;
    protected bool moving = false;
    protected Vector3 onScreenPosition;
    protected Vector3 offScreenPosition;

    protected bool onScreenState = true;
    protected bool targetScreenState = true;

    public bool isOnScreen
    {
        get
        {
            return onScreenState;
        }
    }

    public void Summon()
    {
        targetScreenState = true;
    }

    public void Dismiss()
    {
        targetScreenState = false;
    }

    protected void Start()
    {
        onScreenPosition = transform.localPosition;
        offScreenPosition = onScreenPosition + offscreenOffset;

		// The on-screen position is taken from the scene placement, so the element must be
		// authored where it should appear.
		if(startOnScreen == false)
		{
	        transform.localPosition = offScreenPosition;
	
	        onScreenState = false;
	        targetScreenState = false;
		}
    }

    protected void Update()
    {
        if(moving)
        {
            if(timer >= slideTime)
            {
                transform.localPosition = onScreenState ? offScreenPosition : onScreenPosition;
                onScreenState = !onScreenState;
                timer = 0.0f;
                moving = false;
            }
            else
            {
                timer += Time.deltaTime;
                // Sliding off is linear, while sliding on is eased with QuadInOut.
                transform.localPosition = onScreenState ? Vector3.Lerp(onScreenPosition, offScreenPosition, timer / slideTime) : Vector3.Lerp(offScreenPosition, onScreenPosition, EasingUtility.QuadInOut(timer, slideTime));
            }
        }
        else if(onScreenState != targetScreenState)
        {
            moving = true;
        }
    }
}
