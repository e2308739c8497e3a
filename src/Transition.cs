/*
 * Fades a wipe object to opaque or clear over transitionDuration with iTween and raises the
 * matching event when each fade ends. iTween calls the callbacks by their onComplete names on this
 * object, so those strings must match the private method names.
 */
using System;
using UnityEngine;

public class Transition : MonoBehaviour
{
	public event Action transitionInComplete;
	public event Action transitionOutComplete;

	public GameObject wipe;

	public float transitionDuration = 0.1f;

	public void TransitionOut()
	{
		// Alpha 1 covers the content, and transitionOutComplete fires only after the fade has
		// finished.
		iTween.FadeTo(wipe, iTween.Hash(
			"alpha", 1,
			"time", transitionDuration,
			"easeType", iTween.EaseType.linear,
			"onComplete", "onTransitionOutComplete",
			"onCompleteTarget", gameObject
			));
	}

	public void TransitionIn()
	{
		iTween.FadeTo(wipe, iTween.Hash(
			"alpha", 0,
			"time", transitionDuration,
			"easeType", iTween.EaseType.linear,
			"onComplete", "onTransitionInComplete",
			"onCompleteTarget", gameObject
			));
	}

	private void onTransitionInComplete()
	{
		if (transitionInComplete != null)
		{
			transitionInComplete();
		}
	}

	private void onTransitionOutComplete()
	{
		if (transitionOutComplete != null)
		{
			transitionOutComplete();
		}
	}
}
