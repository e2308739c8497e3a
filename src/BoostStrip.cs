using UnityEngine;

/// <summary>
/// Moves to destination at a constant speed and destroys itself there.
/// </summary>
public class BoostStrip : MonoBehaviour {
	public float speed = 50f;

	[HideInInspector]
	public Vector3 destination;

	void Update() {
		Vector3 toDestination = destination - transform.position;
		float step = speed * Time.deltaTime;
		if (toDestination.magnitude <= step) {
			Destroy(gameObject);
		} else {
			transform.position = transform.position + toDestination.normalized * step;
		}
	}
}
