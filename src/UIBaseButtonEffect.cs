using System;
using UnityEngine;

/// <summary>
/// Press effect of a UIBaseButton on the same object: scales the button down while pressed and
/// back when released or cancelled. A release (not a cancel) then raises EffectCompleteEvent.
/// </summary>
public class UIBaseButtonEffect : MonoBehaviour {
	public float pressedScale = 0.9f;

	public event Action EffectCompleteEvent;

	private Vector3 releasedScale;

	public void ExecuteTouchBeginEffect() {
		releasedScale = transform.localScale;
		transform.localScale = releasedScale * pressedScale;
	}

	public void ExecuteTouchMovedInsideEffect() {
		transform.localScale = releasedScale * pressedScale;
	}

	public void ExecuteTouchMovedOutsideEffect() {
		transform.localScale = releasedScale;
	}

	public void ExecuteTouchCancelledEffect() {
		transform.localScale = releasedScale;
	}

	public void ExecuteTouchEndEffect() {
		transform.localScale = releasedScale;
		if (EffectCompleteEvent != null) {
			EffectCompleteEvent();
		}
	}
}
