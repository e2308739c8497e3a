using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Pad that slides between a hidden pose and its scene pose, swapping one content prefab at a time
/// behind a wipe transition.
/// </summary>
public class PupPadController : MonoBehaviour
{
	public event Action shownComplete;
	public event Action contentHidden;
	public event Action hiddenComplete;

	public bool IsVisible
	{
		get
		{
			return isShowing;
		}
	}

	public GameObject container;

	public Transform hiddenTransform;
	private Transform shownTransform;

	public ResourceGameObject[] contentObjects;

	public Transition transition;

	//tween animations need to have unique callback functions for callbacks to fire
	//"Both onComplete and onUpdate have their own parameter called onCompleteParams and onUpdateParams. 
	//These parameters allow you to bring a parameter from the iTween into the function that the callback calls. 
	//If you need to do multiple callbacks with the same parameter, 
	//you may run into issues with multiple tweens not calling their respective callbacks when complete. 
	//This can be avoided by creating unique functions for each tween unfortunately. Other Arguments from the hash table are passed through."


	private bool isShowing;
	/// <summary>
	/// -1 means no content shown or queued.
	/// </summary>
	private int currentContentId = -1;
	private int queuedContentId = -1;
	private GameObject currentContent;

	private float transitionDuration = 1.5f;

	private void Awake()
	{
		// Captures the scene-placed pose as the shown target before moving the container to the
		// hidden pose.
		shownTransform = new GameObject().transform;
		shownTransform.position = container.transform.position;
		shownTransform.rotation = container.transform.rotation;
		shownTransform.localScale = container.transform.localScale;

		container.transform.position = hiddenTransform.position;
		container.transform.localScale = hiddenTransform.localScale;
		container.transform.rotation = hiddenTransform.rotation;

		transition.transitionInComplete += OnTransitionInComplete;
		transition.transitionOutComplete += OnTransitionOutComplete;
	}

	public void Show(int contentId, bool animated = true)
	{
		if (!isShowing)
		{
			isShowing = true;
			float time = transitionDuration;

			if (animated)
			{
				// Pad-in sound is delayed 1 s.
				Utility.PerformAction(this, 1f, delegate()
				{
					AudioManager.Play("sfx_padin");
				}, string.Empty);

				// Cancels any running hide tween so the two do not fight over the container.
				iTween.Stop(container);

				Hashtable tweenHash = iTween.Hash(
					"position",shownTransform.position,
					"rotation",shownTransform.rotation.eulerAngles,
					"time", time * 0.5f,
					"easeType", iTween.EaseType.easeOutQuad
					);
				iTween.MoveTo(container, tweenHash);
				iTween.RotateTo(container, tweenHash);

				// Scale runs 0.375 s to 1.5 s of the 1.5 s show; its callback loads content only
				// once the pad is full size.
				iTween.ScaleTo(container, iTween.Hash(
					"scale",shownTransform.localScale,
					"time", time * 0.75f,
					"delay", time * 0.25f,
					"easeType", iTween.EaseType.easeInOutSine,
					"onComplete", "onPupPadShown",
					"onCompleteParams", contentId,
					"onCompleteTarget", gameObject
					));
			}
			else
			{
				container.transform.position = shownTransform.position;
				container.transform.rotation = shownTransform.rotation;
				container.transform.localScale = shownTransform.localScale;

				onPupPadShown(contentId);
			}
		}
		else
		{
			showContent(contentId);
		}
	}

	public void Hide()
	{
		if (isShowing)
		{
			// Hide takes 1.125 s: scale over about 0.84 s, move and rotate in the second half.
			float time = transitionDuration * 0.75f;

			AudioManager.Play("sfx_padout");
			isShowing = false;


			// Drops pending content so the fade-out below only removes what is shown.
			queuedContentId = -1;

			transition.TransitionOut();

			iTween.Stop(container);


			iTween.ScaleTo(container, iTween.Hash(
				"scale",hiddenTransform.localScale,
				"time", time * 0.75f,
				"easeType", iTween.EaseType.easeInOutSine
				));

			Hashtable tweenHash = iTween.Hash(
				"position",hiddenTransform.position,
				"rotation",hiddenTransform.rotation.eulerAngles,
				"time", time * 0.50,
				"delay", time * 0.50,
				"easeType", iTween.EaseType.easeInQuad
				);
			iTween.RotateTo(container, tweenHash);
			// Callback added after RotateTo took the hash, so only the move fires onPupPadHidden.
			tweenHash.Add("onComplete", "onPupPadHidden");
			tweenHash.Add("onCompleteTarget", gameObject);
			iTween.MoveTo(container, tweenHash);
		}
	}

	private void onPupPadShown(int contentId)
	{
		if (contentId != -1)
		{
			showContent(contentId);
		}

		if (shownComplete != null)
		{
			shownComplete();
		}
	}

	private void onPupPadHidden()
	{
		if (hiddenComplete != null)
		{
			hiddenComplete();
		}
	}

	private void showContent(int contentId)
	{
		// Requesting what is already shown does nothing.
		if (contentId == currentContentId)
		{
			return;
		}

		// Existing content fades out first; the queued id loads in OnTransitionOutComplete.
		if (currentContent != null)
		{
			queuedContentId = contentId;
			transition.TransitionOut();
		}
		else
		{
			queuedContentId = -1;

			currentContentId = contentId;
			currentContent = (GameObject)Instantiate(contentObjects[currentContentId].Get());
			currentContent.transform.parent = container.transform;
			currentContent.transform.localPosition = Vector3.zero;

			transition.TransitionIn();
		}
	}

	private void OnTransitionOutComplete()
	{
		Destroy(currentContent);
		// Destroy takes effect at the end of the frame, so the reference is cleared for the queued load below.
		currentContent = null;
		currentContentId = -1;

		// Loads the queued content now that the old one is gone; a later request overwrites an
		// earlier queued one.
		if (queuedContentId != -1)
		{
			showContent(queuedContentId);
		}

		if (contentHidden != null)
		{
			contentHidden();
		}
	}

	private void OnTransitionInComplete()
	{
	}
}
