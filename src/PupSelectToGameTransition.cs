using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Carries the selected pup and the camera pose across the scene load into gameplay, then tweens
/// the camera to the play view.
/// </summary>
public class PupSelectToGameTransition : MonoBehaviour
{
	private Camera cam;

	private Camera finalCamera;

	private Transform camTransitionTarget;

	private Action callback;

	private Vector3 initialPosition;

	private Quaternion initialRotation;

	private float initialFov;

	private void Start()
	{
		cam = GetComponentInChildren<Camera>();
	}

	public void AddGameObject(GameObject obj)
	{
		obj.transform.parent = base.gameObject.transform;
	}

	public void PrepareForSceneTransition(Vector3 position, Quaternion rotation, float fov)
	{
		initialPosition = position;
		initialRotation = rotation;
		initialFov = fov;
		base.transform.parent = null;
		// Detached from its parent so DontDestroyOnLoad applies to it; kept inactive until
		// PrepareForCameraTransition.
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		ApplicationModel.PupSelectToGameTransitionObject = this;
		base.gameObject.SetActive(false);
	}

	public void PrepareForCameraTransition(Camera _camera)
	{
		cam = _camera;
		Transform transform = cam.transform;
		transform.position = initialPosition;
		transform.rotation = initialRotation;
		cam.fov = initialFov;
		base.gameObject.SetActive(true);
	}

	/// <summary>
	/// Two 2 s stages: first the camera moves to the target x and z at its current height and
	/// pitch, then, after a 2 s delay, to the final pose while the FOV tweens to 57.6.
	/// </summary>
	public void TransitionToCamera(Action _callback = null)
	{
		callback = _callback;
		Vector3 position = cam.transform.position;
		Vector3 eulerAngles = cam.transform.rotation.eulerAngles;
		Vector3 vector = new Vector3(0f, 3.67f, 1.88f);
		Vector3 vector2 = new Vector3(17.5423f, 0f, 0f);
		Vector3 vector3 = new Vector3(eulerAngles.x, vector2.y, vector2.z);
		Vector3 position2 = new Vector3(vector.x, position.y, vector.z);
		float num = 2f;
		Hashtable args = iTween.Hash("time", num, "easeType", iTween.EaseType.easeInOutQuad, "rotation", vector3, "position", position2);
		iTween.RotateTo(cam.gameObject, args);
		iTween.MoveTo(cam.gameObject, args);
		float num2 = num * 1f;
		Hashtable args2 = iTween.Hash("time", num, "delay", num2, "easeType", iTween.EaseType.easeInOutQuad, "rotation", vector2, "position", vector);
		iTween.MoveTo(cam.gameObject, args2);
		iTween.RotateTo(cam.gameObject, args2);
		// The keys are added after MoveTo and RotateTo have taken args2, so only ValueTo sees the
		// FOV keys.
		args2.Add("from", cam.fieldOfView);
		args2.Add("to", 57.6);
		args2.Add("onUpdate", "TweenCameraFOVUpdateCallback");
		args2.Add("onUpdateTarget", base.gameObject);
		args2.Add("onComplete", "TweenCameraOnComplete");
		args2.Add("onCompleteTarget", base.gameObject);
		iTween.ValueTo(base.gameObject, args2);
	}

	private void TweenCameraFOVUpdateCallback(float fov)
	{
		cam.fieldOfView = fov;
	}

	/// <summary>
	/// Fires once, when the FOV tween ends, which is also when the second stage ends.
	/// </summary>
	private void TweenCameraOnComplete()
	{
		if (callback != null)
		{
			callback();
		}
	}
}
