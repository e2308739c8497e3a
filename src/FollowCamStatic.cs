/*
 * Keeps the camera at its starting x and y and follows the dog along z at their starting gap: with
 * the camera at z -10 and the dog at z 0, a dog at z 50 puts the camera at z 40.
 */
using UnityEngine;

public class FollowCamStatic : MonoBehaviour {

    public GameObject dog;

    Vector3 initialPos;
    float initialDistance;

	// Use this for initialization
	void Start () {
        initialPos = transform.position;
        initialDistance = dog.transform.position.z - initialPos.z;
	}
	
	void FixedUpdate () {
        Vector3 nextPos = initialPos;

        nextPos.z = dog.transform.position.z - initialDistance;

        transform.position = nextPos;
	}
}
