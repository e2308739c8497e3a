using UnityEngine;

/// <summary>
/// Base for objects that take touches from the TouchController; registers itself in Start, so
/// receivers created after the controller's Awake are reached too. The touch hooks do nothing.
/// </summary>
public class BaseTouchReceiver : MonoBehaviour {
	/// <summary>
	/// A touch that ends off the object is a cancel.
	/// </summary>
	public bool onlyFireTouchEndInBounds = true;
	/// <summary>
	/// A move off the object goes to OnTouchMoveOutside.
	/// </summary>
	public bool onlyFireTouchMoveInBounds = true;

	public bool CanReceiveTouch { get; set; } = true;

	public virtual void Start() {
		TouchController touchController = FindObjectOfType<TouchController>();
		if (touchController != null) {
			touchController.Register(this);
		}
	}

	public virtual void OnTouchBegin(TouchData touch) {
	}

	public virtual void OnTouchEnd(TouchData touch) {
	}

	public virtual void OnTouchMove(TouchData touch) {
	}

	public virtual void OnTouchMoveOutside(TouchData touch) {
	}

	public virtual void OnTouchStationary(TouchData touch) {
	}

	public virtual void OnTouchCancelled(TouchData touch) {
	}

	public virtual void OnTouchEnabled() {
	}

	public virtual void OnTouchDisabled() {
	}
}
