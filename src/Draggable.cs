using UnityEngine;

[RequireComponent(typeof(Transform))]
public class Draggable : BaseTouchReceiver {

	public Vector3 dragOffset = Vector3.zero;
	// The depth from the camera at which drag will put the object. Required for clean placement with perspective cameras
	public float screenDepth = 10f;

	protected Vector3 dragPos;
	protected int touchDragFingerId;
	protected bool _isDragging;

	public bool isDragging {
		get {
			return _isDragging;
		}
	}

	public override void Start() {
		base.Start();
		touchDragFingerId = -1;
	}

	// Updates the position of the container depending on new touch. Override this method to create custom behaviour when dragging. Default acts as touch input
	protected virtual void DragUpdatePosition(Vector3 pos) {
		// Screen-space round trip keeps the object at screenDepth from the main camera; requires
		// Camera.main to exist.
		Vector3 workPos = Camera.main.WorldToScreenPoint(transform.position);
		workPos.z = screenDepth;
		workPos.x = pos.x;
		workPos.y = pos.y;
		transform.position = Camera.main.ScreenToWorldPoint(workPos) + dragOffset;
	}

	protected virtual void StartDrag(Vector3 pos) {
		dragPos = pos;
		_isDragging = true;
	}

	protected virtual void StopDrag() {
		touchDragFingerId = -1;
		_isDragging = false;
	}

	#region Touch Methods

	public override void OnTouchBegin(TouchData touch) {
		Debug.Log("Draggable: OnTouchBegin with fingerId" + touch.fingerId);
		// Only moves from this finger update the drag target.
		touchDragFingerId = touch.fingerId;
		StartDrag(new Vector3(touch.position.x, touch.position.y));
	}

	public override void OnTouchEnd(TouchData touch) {
		Debug.Log("Draggable: OnTouchEnd with fingerId" + touch.fingerId);
		// As for moves, only the dragging finger's end stops the drag.
		if (touch.fingerId == touchDragFingerId) {
			StopDrag();
		}
	}

	public override void OnTouchMove(TouchData touch) {
		if (touch.fingerId == touchDragFingerId) {
			dragPos = touch.position;
		}
	}

	/// <summary>
	/// Position is applied per frame from the last recorded touch, not inside the touch callbacks.
	/// </summary>
	public virtual void Update() {
		if (_isDragging) {
			DragUpdatePosition(dragPos);
		}
	}

	#endregion

	#region Events

	public override void OnTouchEnabled() {

	}

	public override void OnTouchDisabled() {

	}

	#endregion

}
