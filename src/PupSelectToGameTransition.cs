/*
 * Carries the chosen pup objects and the pup-select camera pose into the next scene, then flies
 * that scene's camera to a fixed pose. The calls run in order. AddGameObject parents objects here.
 * PrepareForSceneTransition stores the pose, keeps this object across the load and hides it.
 * PrepareForCameraTransition applies the pose to the new scene's camera and shows the object.
 * TransitionToCamera runs the flight and invokes its callback at the end.
 */
using System;
using System.Collections;
using UnityEngine;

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

	public void AddGameObject(GameObject child)
	{
		child.transform.parent = gameObject.transform;
	}

	public void PrepareForSceneTransition(Vector3 position, Quaternion rotation, float fov)
	{
		initialPosition = position;
		initialRotation = rotation;
		initialFov = fov;
		// Detached first, since DontDestroyOnLoad works only on root objects.
		transform.parent = null;
		DontDestroyOnLoad(gameObject);
		ApplicationModel.PupSelectToGameTransitionObject = this;
		gameObject.SetActive(false);
	}

	public void PrepareForCameraTransition(Camera camera)
	{
		cam = camera;
		Transform camTransform = cam.transform;
		camTransform.position = initialPosition;
		camTransform.rotation = initialRotation;
		cam.fov = initialFov;
		gameObject.SetActive(true);
	}

	public void TransitionToCamera(Action onComplete = null)
	{
		callback = onComplete;
		Vector3 position = cam.transform.position;
		Vector3 eulerAngles = cam.transform.rotation.eulerAngles;
		Vector3 finalPosition = new Vector3(0f, 3.67f, 1.88f);
		Vector3 finalRotation = new Vector3(17.5423f, 0f, 0f);
		// Stage one keeps the current pitch and height while turning to the final yaw and roll and
		// sliding to the final x and z. Stage two starts after that stage's 2 s and reaches the
		// final pose, 4 s in all.
		Vector3 firstRotation = new Vector3(eulerAngles.x, finalRotation.y, finalRotation.z);
		Vector3 firstPosition = new Vector3(finalPosition.x, position.y, finalPosition.z);
		float stageTime = 2f;
		Hashtable firstStage = iTween.Hash("time", stageTime, "easeType", iTween.EaseType.easeInOutQuad, "rotation", firstRotation, "position", firstPosition);
		iTween.RotateTo(cam.gameObject, firstStage);
		iTween.MoveTo(cam.gameObject, firstStage);
		Hashtable secondStage = iTween.Hash("time", stageTime, "delay", stageTime, "easeType", iTween.EaseType.easeInOutQuad, "rotation", finalRotation, "position", finalPosition);
		iTween.MoveTo(cam.gameObject, secondStage);
		iTween.RotateTo(cam.gameObject, secondStage);
		// The keys are added after MoveTo and RotateTo have taken secondStage, so only ValueTo sees
		// the FOV keys.
		secondStage.Add("from", cam.fieldOfView);
		secondStage.Add("to", 57.6);
		secondStage.Add("onUpdate", "TweenCameraFOVUpdateCallback");
		secondStage.Add("onUpdateTarget", gameObject);
		secondStage.Add("onComplete", "TweenCameraOnComplete");
		secondStage.Add("onCompleteTarget", gameObject);
		iTween.ValueTo(gameObject, secondStage);
	}

	private void TweenCameraFOVUpdateCallback(float fov)
	{
		// Receives each value of the field-of-view tween started in TransitionToCamera.
		cam.fieldOfView = fov;
	}

	private void TweenCameraOnComplete()
	{
		// A null callback is skipped.
		if (callback != null)
		{
			callback();
		}
	}
}
