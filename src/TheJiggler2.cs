/*
 * Animates this object's position, local rotation and local scale around the values captured in
 * Start, with each axis following its own sine wave. One shared clock drives all three, and the
 * flags pick which channels are written each frame; channels left off are not touched here.
 */
using UnityEngine;

public class TheJiggler2 : MonoBehaviour {

	public bool position;
	public Vector3 PosSpeed;
	public Vector3 PosOffset;
	public Vector3 PosAmplitude;

	public bool rotation;
	public bool continuous;
	public Vector3 RotSpeed;
	public Vector3 RotOffset;
	public Vector3 RotAmplitude;

	public bool scale;
	public Vector3 ScaleSpeed;
	public Vector3 ScaleOffset;
	public Vector3 ScaleAmplitude;
	
	/// <summary>
	/// Seconds since this component began updating; it grows without bound and is shared by every
	/// channel and axis.
	/// </summary>
	float sinCounter;
	
	Vector3 initialPosition;
	Vector3 initialRotation;
	Vector3 initialScale;
	Vector3 newPosition;
	Vector3 newRotation;
	Vector3 newScale;
	
	protected void Start () {
		// Position is captured in world space while rotation and scale are local, matching how
		// Update writes them back.
		initialPosition = transform.position;
		initialRotation = transform.localEulerAngles;
		initialScale = transform.localScale;
	}

	protected void Update () {
		sinCounter += Time.deltaTime;
		if (position) {
			// Each axis is sin(time × speed + offset) × amplitude + start; with speed 2 and
			// amplitude 0.5, x swings 0.5 either side of its start once every 3.14 seconds.
			newPosition.x = Mathf.Sin (sinCounter * PosSpeed.x + PosOffset.x) * PosAmplitude.x + initialPosition.x;
			newPosition.y = Mathf.Sin (sinCounter * PosSpeed.y + PosOffset.y) * PosAmplitude.y + initialPosition.y;
			newPosition.z = Mathf.Sin (sinCounter * PosSpeed.z + PosOffset.z) * PosAmplitude.z + initialPosition.z;
			transform.position = newPosition;
		}

		if (rotation) {
			if (!continuous) {
				newRotation.x = Mathf.Sin (sinCounter * RotSpeed.x + RotOffset.x) * RotAmplitude.x + initialRotation.x;
				newRotation.y = Mathf.Sin (sinCounter * RotSpeed.y + RotOffset.y) * RotAmplitude.y + initialRotation.y;
				newRotation.z = Mathf.Sin (sinCounter * RotSpeed.z + RotOffset.z) * RotAmplitude.z + initialRotation.z;
			} else {
				// Continuous mode spins without bound from the start angle: with RotSpeed.z 1 and
				// no offset, z turns 10 degrees a second.
				newRotation.x = (sinCounter * RotSpeed.x + RotOffset.x)*10 + initialRotation.x;
				newRotation.y = (sinCounter * RotSpeed.y + RotOffset.y)*10 + initialRotation.y;
				newRotation.z = (sinCounter * RotSpeed.z + RotOffset.z)*10 + initialRotation.z;
			}
			transform.localEulerAngles = newRotation;
		}
		if (scale) {
			newScale.x = Mathf.Sin(sinCounter * ScaleSpeed.x + ScaleOffset.x) * ScaleAmplitude.x + initialScale.x;
			newScale.y = Mathf.Sin(sinCounter * ScaleSpeed.y + ScaleOffset.y) * ScaleAmplitude.y + initialScale.y;
			newScale.z = Mathf.Sin(sinCounter * ScaleSpeed.z + ScaleOffset.z) * ScaleAmplitude.z + initialScale.z;
			transform.localScale = newScale;
		}
	}
}
