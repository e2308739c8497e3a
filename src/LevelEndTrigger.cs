/*
 * When the player enters the trigger, ends the level, stops the dog's own movement and then
 * carries it along a Bezier curve over curveTime seconds. The curve's start point is first moved
 * to where the player entered, so the path begins at the dog's position.
 */
using UnityEngine;

public class LevelEndTrigger : MonoBehaviour 
{
	public BezierCurve bezierCurve;
	public BezierPoint startPoint;

    private DogController dog;
    private bool pupCaptured = false;
    private float curveTime = 2.0f;
    private float currentT = 0;
    private GameSceneController sceneController;

    public void Awake() 
    {
        sceneController = FindObjectOfType<GameSceneController>();
        dog = FindObjectOfType<DogController>();
    }
	

    public void OnTriggerEnter(Collider other)
    {
		if(other.tag == "Player")
		{
	        sceneController.OnLevelEnd();
	        dog.HaltXYMovement();
	        dog.canMoveForward = false;
	
	        pupCaptured = true;
			
			startPoint.transform.position = other.transform.position;
	        dog.transform.position = bezierCurve.GetPointAt(currentT);
		}
    }

    public void Update()
    {
        if(pupCaptured)
        {
            // The increment below stops at 1, so the last sample is the curve end.
            if(currentT >= 1)
            {
                currentT = 1;
                dog.HaltXYMovement();
                pupCaptured = false;
            }
            // With curveTime at 2, t advances by 0.5 per second, so the curve takes two seconds.
            currentT = Mathf.Clamp01(currentT + 1 * (Time.deltaTime / curveTime));
            dog.transform.position = bezierCurve.GetPointAt(currentT);
        }
    }
}
