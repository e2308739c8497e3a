/*
 * Base for buttons that run ExecuteButtonAction when a touch ends, optionally after the
 * UIBaseButtonEffect components on the same object finish. Start collects those effects and
 * subscribes to their completion, and each touch phase forwards to every effect. With no effects
 * the action runs at once on the end; with effects it runs at the end if executeActionImmediately
 * is set, and otherwise once every effect has reported completion.
 */
using UnityEngine;

public abstract class UIBaseButton : BaseTouchReceiver {

	public bool executeActionImmediately = true;
	protected UIBaseButtonEffect[] effects;

	public override void Start() {
		base.Start();
		touchDown = false;
		isExecutingEndEffect = false;
		effects = this.gameObject.GetComponents<UIBaseButtonEffect>();
		if (effects != null && effects.Length > 0) {
			foreach (UIBaseButtonEffect buttonEffect in effects) {
				buttonEffect.EffectCompleteEvent += EventCompleteCounter;
			}
		}
	}

	void OnEnable() {
		touchDown = false;
		effectCallCount = 0;
		isExecutingEndEffect = false;
	}

	public virtual void OnDestroy() {
		if (effects != null && effects.Length > 0) {
			foreach (UIBaseButtonEffect buttonEffect in effects) {
				buttonEffect.EffectCompleteEvent -= EventCompleteCounter;
			}
		}
	}

	public override void OnTouchBegin( TouchData touch ) {
		// Ignores a begin while a press is still in progress, including while end effects are
		// completing.
		if (touchDown) {
			return;
		}
		if (effects != null && effects.Length > 0) {
			effectCallCount = 0;
			foreach (UIBaseButtonEffect buttonEffect in effects) {
				buttonEffect.ExecuteTouchBeginEffect();
			}
		}
		touchDown = true;
		isExecutingEndEffect = false;
		// Starts as inside, so the first OnTouchMoveOutside fires the moved-outside effects;
		// OnTouchMove sets it back, so each crossing fires only once.
		fireMoveOutsideEvent = true;
	}

	public override void OnTouchCancelled( TouchData touch ) {
		if (!touchDown) {
			return;
		}
		if (effects != null && effects.Length > 0) {
			foreach (UIBaseButtonEffect buttonEffect in effects) {
				buttonEffect.ExecuteTouchCancelledEffect();
			}
		}
		touchDown = false;
	}

	public override void OnTouchMove( TouchData touch ) {
		if (!fireMoveOutsideEvent) {
			fireMoveOutsideEvent = true;
			if (effects != null && effects.Length > 0) {
				foreach (UIBaseButtonEffect buttonEffect in effects) {
					buttonEffect.ExecuteTouchMovedInsideEffect();
				}
			}
		}
	}

	public override void OnTouchMoveOutside( TouchData touch ) {
		if (fireMoveOutsideEvent) {
			fireMoveOutsideEvent = false;
			foreach (UIBaseButtonEffect buttonEffect in effects) {
				buttonEffect.ExecuteTouchMovedOutsideEffect();
			}
		}
	}

	public override void OnTouchEnd( TouchData touch ) {
		// A second end while end effects run, or an end with no begin, does nothing.
		if (isExecutingEndEffect || !touchDown) {
			return;
		}
		if (effects != null && effects.Length > 0) {
			// touchDown stays true here; EventCompleteCounter clears it when an effect reports
			// completion.
			isExecutingEndEffect = true;
			foreach (UIBaseButtonEffect buttonEffect in effects) {
				buttonEffect.ExecuteTouchEndEffect();
			}
			if (executeActionImmediately) {
				ExecuteButtonAction();
			}
		} else {
			ExecuteButtonAction();
			touchDown = false;
		}
	}

	public abstract void ExecuteButtonAction();


	private int effectCallCount = 0;
	private bool touchDown = false;
	private bool fireMoveOutsideEvent;
	private bool isExecutingEndEffect;

	/// <summary>
	/// Counts effect completions since the last begin; with executeActionImmediately off, the
	/// action runs once the count reaches the number of effects, so with three effects it runs on
	/// the third call. touchDown is cleared on every call.
	/// </summary>
	public void EventCompleteCounter() {
		effectCallCount++;

		if (effectCallCount >= effects.Length && !executeActionImmediately) {
			ExecuteButtonAction();
			isExecutingEndEffect = false;
		}

		touchDown = false;
	}

}
