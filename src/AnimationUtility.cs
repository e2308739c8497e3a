using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays an animator state through a bool or trigger and calls back once the state has been
/// entered and has ended; the waiting runs in a coroutine of the host behaviour. A bool is reset
/// as soon as its state is entered, so it fires once.
/// </summary>
public static class AnimationUtility {

	public static void PlayAnimationWithCallback(Animator animator, string parameter, bool value, string stateName, string layerName, Action onComplete, MonoBehaviour host) {
		animator.SetBool(parameter, value);
		host.StartCoroutine(WaitForState(animator, stateName, animator.GetLayerIndex(layerName), () => animator.SetBool(parameter, !value), onComplete));
	}

	public static void PlayOneShotBool(Animator animator, string boolName, bool value, string stateName, string layerName, MonoBehaviour host) {
		PlayAnimationWithCallback(animator, boolName, value, stateName, layerName, null, host);
	}

	public static void PlayAnimationUsingTriggerWithCallback(Animator animator, string trigger, string stateName, Action onComplete, MonoBehaviour host) {
		animator.SetTrigger(trigger);
		host.StartCoroutine(WaitForState(animator, stateName, 0, null, onComplete));
	}

	private static IEnumerator WaitForState(Animator animator, string stateName, int layer, Action onEntered, Action onComplete) {
		while (!animator.GetCurrentAnimatorStateInfo(layer).IsName(stateName)) {
			yield return null;
		}
		if (onEntered != null) {
			onEntered();
		}
		while (animator.GetCurrentAnimatorStateInfo(layer).IsName(stateName) && animator.GetCurrentAnimatorStateInfo(layer).normalizedTime < 1) {
			yield return null;
		}
		if (onComplete != null) {
			onComplete();
		}
	}
}
