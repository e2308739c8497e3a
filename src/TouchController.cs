/*
 * Routes touch and mouse input to BaseTouchReceiver components and to optional default handler
 * delegates. Each frame Update passes each touch, or the left mouse button when there are no
 * touches, to HandleTouch or HandleClick. These first drop input over UI, then raycast through the
 * cameras that see layerMask to find a target. A begin goes to the hit object, and if a registered
 * receiver there can take it, that object is captured for the finger. Later move, stationary and
 * end events go to the captured object until the end clears it. Default handlers get input that no
 * object captured, or all of it when alwaysExecDefaultHandler is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TouchController : MonoBehaviour {
	const string onTouchBeginMessage = "OnTouchBegin";
	const string onTouchEndMessage = "OnTouchEnd";
	const string onTouchMoveMessage = "OnTouchMove";
	const string onTouchStationaryMessage = "OnTouchStationary";
	const string onTouchCancelledMessage = "OnTouchCancelled";
	/// <summary>
	/// Size of the capture array when multi-touch is on; finger ids at or beyond the array length
	/// are ignored, so with multi-touch off only finger 0 is handled.
	/// </summary>
	const int MAX_CONCURRENT_TOUCHES	= 4;

	/// <summary>
	/// -1 sets every bit, so by default every layer is raycast and every camera passes the
	/// SortedCameras filter.
	/// </summary>
	public LayerMask layerMask = -1;
	/// <summary>
	/// Maximum length of both the 3D and the 2D ray cast from each camera.
	/// </summary>
	public float raycastDepth = 100;
	public System.Action<TouchData> defaultTouchDownHandler;
	public System.Action<TouchData> defaultTouchUpHandler;
	public System.Action<TouchData> defaultTouchMoveHandler;
	public System.Action<TouchData> defaultTouchStationaryHandler;

	public Manager<BaseTouchReceiver> registrants;
	public bool touchEnabled = true;
	/// <summary>
	/// When set, default handlers also run for input that an object claims or captures, and UI no
	/// longer swallows input.
	/// </summary>
	public bool alwaysExecDefaultHandler = false;
	public bool enableMultiTouch = false;
	/// <summary>
	/// When set, input over anything the scene's GraphicRaycaster hits is ignored, except ends and
	/// releases that still reach a captured object.
	/// </summary>
	public bool canvasConsumeTouch = true;

	[HideInInspector]
	public bool prepareTouchEnabled = false;
	public bool showTouchRayDEBUG = false;

	/// <summary>
	/// Result of the last successful raycast. HandleTouch and HandleClick read hit.target right
	/// after IsTouchClaimedAtPosition; it stays null until the first hit.
	/// </summary>
	private HitData hit;
	/// <summary>
	/// Indexed by finger id, with 0 for the mouse; each slot holds the object that accepted that
	/// finger's begin, and that object receives the finger's later events until its slot is
	/// cleared.
	/// </summary>
	private GameObject[] capturedTouchObjects;
	/// <summary>
	/// Mouse position at the end of the previous HandleClick, used for the mouse delta and to tell
	/// a move from a hold.
	/// </summary>
	Vector3 lastTPos = Vector3.zero;
	/// <summary>
	/// Finger id of the most recent capture; its slot is the one kept when multi-touch is switched
	/// off.
	/// </summary>
	int lastCapturedObjectId = -1;
	/// <summary>
	/// enableMultiTouch value already applied, so UpdateMultiTouchSetting resizes the capture array
	/// only when the flag changes.
	/// </summary>
	private bool previousEnableMultiTouch;
	/// <summary>
	/// Set once a begin reaches defaultTouchDownHandler and cleared on the next touch end or cancel
	/// of any finger, so at most one touch down is sent per end, and that end reaches
	/// defaultTouchUpHandler even if nothing was captured.
	/// </summary>
	private bool touchSentToDefaultHandler;
	private GraphicRaycaster graphicRaycaster;

	#region Registration API
	public bool Register(BaseTouchReceiver receiver) {
		return registrants.Register(receiver);
	}

	public bool Unregister(BaseTouchReceiver receiver) {
		return registrants.Unregister(receiver);
	}

	public bool IsRegistered(BaseTouchReceiver receiver) {
		return registrants.Contains(receiver);
	}
	#endregion

	#region Core Touch API

	private bool _hasTouch = false;

	public bool HasTouch {
		get {
			return _hasTouch;
		}
	}

	public Camera[] SortedCameras {
		get {
			// Keeps cameras whose culling mask shares a layer with layerMask, highest depth first,
			// so the camera drawn on top gets the first chance at a hit.
			return (from c in Camera.allCameras where ((c.cullingMask & layerMask.value) != 0) orderby c.depth descending select c).ToArray();
		}
	}
	#endregion

	#region Unity

	public void Awake() {
		registrants = new Manager<BaseTouchReceiver>();
		// With multi-touch off only one slot exists, so only finger id 0 is handled.
		capturedTouchObjects = new GameObject[enableMultiTouch ? MAX_CONCURRENT_TOUCHES : 1];
		Input.multiTouchEnabled = enableMultiTouch;
		previousEnableMultiTouch = enableMultiTouch;

		// Only the first GraphicRaycaster found is used for UI checks; without one, DidPressCanvas
		// returns false.
		graphicRaycaster = FindObjectOfType<GraphicRaycaster>();

		// Registers the BaseTouchReceivers present when Awake runs; receivers created later are
		// not picked up here and need Register.
		BaseTouchReceiver[] objectList = FindObjectsOfType<BaseTouchReceiver>();
		foreach (BaseTouchReceiver receiver in objectList) {
			if (!IsRegistered(receiver)) {
				Register(receiver);
			}
		}
		Utility.PerformAction(this, 0.1f, () => {
			prepareTouchEnabled = true;
		});
	}

	public void OnDestroy() {
		registrants.Destroy();
	}

	private void Update() {
		if (!touchEnabled || !prepareTouchEnabled) {
			return;
		}
		// Reset each frame and set again only for a continuing touch or for a mouse button held or
		// released this frame.
		_hasTouch = false;

		int fingerCount = Input.touchCount;

		if (fingerCount > 0) {
			for (int i = 0; i < fingerCount; i++) {
				Touch touch = Input.GetTouch(i);
				// A cancelled touch does not count as a touch, but is still handled below, so the
				// object it captured hears of it.
				bool touchContinues = (touch.phase != TouchPhase.Canceled);
				// Filter out touches that are beyond our maximum for concurrent touches
				if (touch.fingerId >= capturedTouchObjects.Length) {
					touchContinues = false;
				}

				// If at least one touch does not end, record it
				if (!_hasTouch && touchContinues) {
					_hasTouch = true;
				}
				if (touchContinues || touch.phase == TouchPhase.Canceled) {
					HandleTouch(touch);
				}
			}
		} else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) {
			// GetMouseButtonUp keeps the release frame, so the end still reaches HandleClick.
			_hasTouch = true;
			HandleClick(0);
		} else {
			_hasTouch = false;
		}

		// Runs after this frame's input, so a change to enableMultiTouch applies from the next
		// frame.
		UpdateMultiTouchSetting();
	}

	public void CaptureTouchObject(BaseTouchReceiver touchReceiver, int touchId, bool sendTouchEndMessageToPreviousCapture = false) {
		CaptureTouchObject(touchReceiver.gameObject, touchId, sendTouchEndMessageToPreviousCapture);
	}

	/// <summary>
	/// Any earlier capture for this finger is cleared first, with an end sent to it if requested;
	/// touchId must be less than the capture array length.
	/// </summary>
	public void CaptureTouchObject(GameObject touchReceiver, int touchId, bool sendTouchEndMessageToPreviousCapture = false) {
		ClearCapturedTouchObject(touchId, sendTouchEndMessageToPreviousCapture);
		capturedTouchObjects[touchId] = touchReceiver;
		lastCapturedObjectId = touchId;
	}

	public void ClearCapturedTouchObject(int touchId, bool sendOnTouchEndMessage = false) {
		// Filter out touches that are beyond our maximum for concurrent touches
		if (touchId >= capturedTouchObjects.Length) {
			return;
		}

		// The end data come from the live touch whose fingerId equals touchId, or from touch 0 if
		// none matches; with no touches at all the slot is cleared without an end.
		if (sendOnTouchEndMessage && Input.touchCount > 0) {
			Touch t = Input.GetTouch(0);
			for (int i = 0; i < Input.touches.Length; i++) {
				Touch tempTouch = Input.touches[i];
				if (tempTouch.fingerId == touchId) {
					t = tempTouch;
				}
			}
			TouchData tData = BuildTouchData(t.position, t.deltaPosition, touchId);
			// The captured object is passed as both targets, so receivers with
			// onlyFireTouchEndInBounds get OnTouchEnd rather than OnTouchCancelled.
			SendTouchEvent(capturedTouchObjects[touchId], capturedTouchObjects[touchId], onTouchEndMessage, tData);
		}
		capturedTouchObjects[touchId] = null;
	}

	public void ClearAllCapturedTouchObjects() {
		for (int t = 0; t < capturedTouchObjects.Length; t++) {
			if (capturedTouchObjects[t] == null) {
				continue;
			}
			// Each occupied slot is cleared with an end message, which is sent only while touches
			// exist.
			ClearCapturedTouchObject(t, true);
		}
	}

	private void UpdateMultiTouchSetting() {
		// Growing to MAX_CONCURRENT_TOUCHES keeps slot 0, the only slot the single-slot array had.
		if (enableMultiTouch && (previousEnableMultiTouch == false)) {
			Input.multiTouchEnabled = enableMultiTouch;
			GameObject[] tempArray = new GameObject[MAX_CONCURRENT_TOUCHES];
			tempArray[0] = capturedTouchObjects[0];
			capturedTouchObjects = tempArray;
			previousEnableMultiTouch = enableMultiTouch;
		} else if ((enableMultiTouch == false) && (previousEnableMultiTouch == true)) {
			Input.multiTouchEnabled = enableMultiTouch;
			GameObject[] tempArray = new GameObject[1];
			for (int i = 0; i < capturedTouchObjects.Length; i++) {
				if (lastCapturedObjectId == i) {
					tempArray[0] = capturedTouchObjects[i];
				} else {
					ClearCapturedTouchObject(i, true);
				}
			}
			capturedTouchObjects = tempArray;
			previousEnableMultiTouch = enableMultiTouch;
		}
	}

	/// <summary>
	/// True when the GraphicRaycaster hits any UI graphic at the screen position; false with no
	/// raycaster or no EventSystem.
	/// </summary>
	private bool DidPressCanvas(Vector2 position) {
		if (graphicRaycaster != null && EventSystem.current != null) {
			PointerEventData data = new PointerEventData(EventSystem.current);
			data.position = position;
			List<RaycastResult> raycastResults = new List<RaycastResult>();
			graphicRaycaster.Raycast(data, raycastResults);

			if (raycastResults.Count > 0) {
				return true;
			}
			return false;
		} else {
			return false;
		}
	}

	private void HandleTouch(Touch touch) {
		Vector3 tPos = touch.position;

		// A touch over UI is dropped here before any receiver or default handler sees it, unless
		// it ends there: the end still reaches what it began on.
		if (canvasConsumeTouch && DidPressCanvas(tPos) && !alwaysExecDefaultHandler && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) {
			return;
		}

		// Also stores the raycast result in hit, whose target the phases below read.
		bool touchClaimed = IsTouchClaimedAtPosition(tPos);

		TouchData tData = BuildTouchData(touch.position, touch.deltaPosition, touch.fingerId);

		// Filter out touches that are beyond our maximum for concurrent touches
		if (touch.fingerId >= capturedTouchObjects.Length) {
			return;
		}

		switch (touch.phase) {
			case TouchPhase.Began:
				// A begin on a finger that already has a capture is ignored.
				if (capturedTouchObjects[touch.fingerId] == null) {

					// The default down handler gets the touch when nothing was hit, or always with
					// alwaysExecDefaultHandler, but only if no earlier begin is still waiting for
					// its end.
					if (!touchClaimed || alwaysExecDefaultHandler) {
						if (!touchSentToDefaultHandler && defaultTouchDownHandler != null) {
							defaultTouchDownHandler(BuildTouchData(touch.position, touch.deltaPosition, touch.fingerId));
							touchSentToDefaultHandler = true;
						}
					}

					if (touchClaimed) {
						GameObject target = hit.target;
						// The hit object is captured only if at least one registered receiver on
						// it could take the touch; otherwise the later phases of this finger go to
						// the default handlers.
						bool objectWantsTouch = SendTouchEvent(target, target, onTouchBeginMessage, tData);
						if (objectWantsTouch) {
							CaptureTouchObject(target, touch.fingerId);
						}
					}
				}
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				// this will send the touch event even if the touch didnt start on an object.
				// effectively capturing the touch for the screen anyway
				if (capturedTouchObjects[touch.fingerId] != null || alwaysExecDefaultHandler || touchSentToDefaultHandler) {
					touchSentToDefaultHandler = false;
					if (defaultTouchUpHandler != null) {
						defaultTouchUpHandler(BuildTouchData(touch.position, touch.deltaPosition, touch.fingerId));
					}
				}
				if (capturedTouchObjects[touch.fingerId] != null) {
					// hit.target is this frame's hit, so receivers that fire ends only in bounds
					// can tell an end over themselves from one elsewhere.
					GameObject target = hit.target;
					SendTouchEvent(capturedTouchObjects[touch.fingerId], target, onTouchEndMessage, tData);
					ClearCapturedTouchObject(touch.fingerId);
				}
				break;
			case TouchPhase.Moved:
				// this will send the touch event even if the touch didnt start on an object.
				// effectively capturing the touch for the screen anyway
				if (capturedTouchObjects[touch.fingerId] == null || alwaysExecDefaultHandler) {
					if (defaultTouchMoveHandler != null) {
						defaultTouchMoveHandler(BuildTouchData(touch.position, touch.deltaPosition, touch.fingerId));
					}
				}
				if (capturedTouchObjects[touch.fingerId] != null) {
					// As for ends, in-bounds receivers get OnTouchMoveOutside when the finger is
					// over another object or none.
					GameObject target = hit.target;
					SendTouchEvent(capturedTouchObjects[touch.fingerId], target, onTouchMoveMessage, tData);
				}
				break;
			case TouchPhase.Stationary:
				// this will send the touch event even if the touch didnt start on an object.
				// effectively capturing the touch for the screen anyway
				if (capturedTouchObjects[touch.fingerId] == null || alwaysExecDefaultHandler) {
					if (defaultTouchStationaryHandler != null) {
						defaultTouchStationaryHandler(BuildTouchData(touch.position, touch.deltaPosition, touch.fingerId));
					}
				}
				if (capturedTouchObjects[touch.fingerId] != null) {
					GameObject target = hit.target;
					SendTouchEvent(capturedTouchObjects[touch.fingerId], target, onTouchStationaryMessage, tData);
				}
				break;
		}
	}

	/// <summary>
	/// Casts a 3D and a 2D ray from each camera in SortedCameras order, masked by layerMask and
	/// that camera's culling mask, and stops at the first camera that hits anything.
	/// </summary>
	private bool IsTouchClaimedAtPosition(Vector3 tPos) {
		bool touchClaimed = false;

		Camera[] cams = SortedCameras;
		Ray ray;

		foreach (Camera cam in cams) {
			ray = cam.ScreenPointToRay(tPos);

			RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction, raycastDepth, (int)layerMask & cam.cullingMask);

			RaycastHit hitResult;
			Physics.Raycast(ray, out hitResult, raycastDepth, (int)layerMask & cam.cullingMask);
			if (showTouchRayDEBUG) {
				Debug.DrawRay(ray.origin, ray.direction * 100, Color.blue);
			}

			// See if something was hit that's in the layer mask
			if (hit2D.transform != null && hitResult.transform != null) {
				// When both casts hit, the smaller distance wins and a tie goes to the 2D hit; a
				// 3D hit at 4 beats a 2D hit at 6.
				if (hitResult.distance < hit2D.distance) {
					hit = new HitData(hitResult);
				} else {
					hit = new HitData(hit2D);
				}
				touchClaimed = true;
			} else if (hit2D.transform != null) {
				hit = new HitData(hit2D);
				touchClaimed = true;
			} else if (hitResult.transform != null) {
				hit = new HitData(hitResult);
				touchClaimed = true;
			}

			// If it was claimed, stop, otherwise try other cameras
			if (touchClaimed) {
				return true;
			}
		}

		// On a miss the previous hit object is kept but its target cleared, so hit.target reads
		// null.
		if (hit != null) {
			hit.target = null;
		}
		return false;
	}

	/// <summary>
	/// Mouse counterpart of HandleTouch using finger id 0; unlike touches, the down handler is not
	/// gated by touchSentToDefaultHandler, and the up handler runs only when nothing is captured or
	/// alwaysExecDefaultHandler is set.
	/// </summary>
	private void HandleClick(int btn) {
		Vector3 tPos = Input.mousePosition;

		// A release over UI still reaches the object the press captured.
		if (canvasConsumeTouch && DidPressCanvas(tPos) && !alwaysExecDefaultHandler && !(Input.GetMouseButtonUp(btn) && capturedTouchObjects[0] != null)) {
			return;
		}

		bool touchClaimed = IsTouchClaimedAtPosition(tPos);
		// The delta is the change since the previous completed call; moving from (100,200) to
		// (110,195) gives (10,-5,0). A frame that returns early over UI leaves lastTPos unchanged,
		// so the next delta spans that frame.
		TouchData tData = BuildTouchData(tPos, (tPos - lastTPos), 0);

		// Down, up, move and stationary are checked in that order, so a press frame is a begin
		// even if the pointer moved.
		if (Input.GetMouseButtonDown(btn)) {
			if (!touchClaimed || alwaysExecDefaultHandler) {
				if (defaultTouchDownHandler != null) {
					defaultTouchDownHandler(tData);
				}
			}
			if (touchClaimed) {
				GameObject target = hit.target;
				bool objectWantsTouch = SendTouchEvent(target, target, onTouchBeginMessage, tData);
				if (objectWantsTouch) {
					CaptureTouchObject(target, 0);
				}
			}
		} else if (Input.GetMouseButtonUp(btn)) {
			if (capturedTouchObjects[0] == null || alwaysExecDefaultHandler) {
				if (defaultTouchUpHandler != null) {
					defaultTouchUpHandler(tData);
				}
			}
			if (capturedTouchObjects[0] != null) {
				GameObject target = hit.target;
				SendTouchEvent(capturedTouchObjects[0], target, onTouchEndMessage, tData);
				ClearCapturedTouchObject(0);
			}
		} else if (lastTPos != tPos) {
			// A held button whose position differs from the last call is a move; an unchanged
			// position falls to the stationary branch.
			if ((capturedTouchObjects[0] == null || alwaysExecDefaultHandler) && (defaultTouchMoveHandler != null)) {
				defaultTouchMoveHandler(tData);
			}
			if (capturedTouchObjects[0] != null) {
				GameObject target = hit.target;
				SendTouchEvent(capturedTouchObjects[0], target, onTouchMoveMessage, tData);
			}
		} else if (Input.GetMouseButton(btn)) {
			if (capturedTouchObjects[0] == null || alwaysExecDefaultHandler) {
				if (defaultTouchStationaryHandler != null) {
					defaultTouchStationaryHandler(tData);
				}
			}
			if (capturedTouchObjects[0] != null) {
				GameObject target = hit.target;
				SendTouchEvent(capturedTouchObjects[0], target, onTouchStationaryMessage, tData);
			}
		}

		lastTPos = tPos;
	}

	public void OnDisable() {
		// Each captured object gets a cancel and its slot is emptied; then every registered
		// receiver is told that touch is disabled.
		for (int id = 0; id < capturedTouchObjects.Length; id++) {
			if (capturedTouchObjects[id] != null) {
				TouchData tData;
				// Cancel data uses the mouse if held, otherwise the live touch of this finger (none:
				// a zero position).
				if (Input.GetMouseButton(0)) {
					tData = BuildTouchData(Input.mousePosition, (Input.mousePosition - lastTPos), id);
				} else {
					Touch touch = Input.touches.FirstOrDefault(t => t.fingerId == id);
					tData = BuildTouchData(touch.position, touch.deltaPosition, id);
				}
				SendTouchEvent(capturedTouchObjects[id], capturedTouchObjects[id], onTouchCancelledMessage, tData);
				// Cancelled, so a touch after re-enabling begins afresh.
				capturedTouchObjects[id] = null;
			}
		}
		foreach (BaseTouchReceiver touchReceiver in registrants.collection) {
			if (touchReceiver != null) {
				touchReceiver.OnTouchDisabled();
			}
		}
	}

	public void OnEnable() {
		// Tells each registered receiver that touch is enabled; the null check skips this while
		// the registry has not been built.
		if (registrants != null) {
			foreach (BaseTouchReceiver touchReceiver in registrants.collection) {
				touchReceiver.OnTouchEnabled();
			}
		}
	}
	#endregion

	#region Checks and Utilities

	/// <summary>
	/// Delivers the event to every registered receiver on capturedObject whose CanReceiveTouch is
	/// true, skipping unregistered components, and returns true if at least one was called. For
	/// ends and moves, receivers flagged to fire only in bounds get the normal call when
	/// currentTargetObject is the captured object, and OnTouchCancelled or OnTouchMoveOutside
	/// otherwise.
	/// </summary>
	protected bool SendTouchEvent(GameObject capturedObject, GameObject currentTargetObject, string touchEvent, TouchData touchData) {
		if (capturedObject == null) {
			return false;
		}

		BaseTouchReceiver[] btrs = capturedObject.GetComponents<BaseTouchReceiver>();
		bool methodInvoked = false;

		foreach (BaseTouchReceiver btr in btrs) {
			if (!registrants.Contains(btr)) {
				continue;
			}
			if (btr.CanReceiveTouch) {
				switch (touchEvent) {
					case onTouchBeginMessage:
						btr.OnTouchBegin(touchData);
						break;
					case onTouchEndMessage:
						if (btr.onlyFireTouchEndInBounds) {
							if (capturedObject == currentTargetObject) {
								btr.OnTouchEnd(touchData);
							} else {
								btr.OnTouchCancelled(touchData);
							}
						} else {
							btr.OnTouchEnd(touchData);
						}
						break;
					case onTouchMoveMessage:
						if (btr.onlyFireTouchMoveInBounds) {
							if (capturedObject == currentTargetObject) {
								btr.OnTouchMove(touchData);
							} else {
								btr.OnTouchMoveOutside(touchData);
							}
						} else {
							btr.OnTouchMove(touchData);
						}

						break;
					case onTouchStationaryMessage:
						btr.OnTouchStationary(touchData);
						break;
					case onTouchCancelledMessage:
						btr.OnTouchCancelled(touchData);
						break;
				}
				methodInvoked = true;
			}
		}
		return methodInvoked;
	}

	protected TouchData BuildTouchData(Vector3 position, Vector3 deltaPosition, int fingerId) {
		TouchData touchData = new TouchData();
		touchData.position = position;
		touchData.deltaPosition = deltaPosition;
		touchData.fingerId = fingerId;
		return touchData;
	}
	#endregion
}

/// <summary>
/// Common form of a 3D or 2D raycast hit, so IsTouchClaimedAtPosition can compare and store either
/// kind.
/// </summary>
public class HitData {
	public float distance;
	public Vector3 point;
	public Vector3 normal;
	public Transform transform;

	/// <summary>
	/// Reads and writes through transform; a null value clears the transform, so the getter then
	/// returns null.
	/// </summary>
	public GameObject target {
		get {
			if (transform != null) {
				return transform.gameObject;
			} else {
				return null;
			}
		}
		set {
			if (value != null) {
				transform = value.transform;
			} else {
				transform = null;
			}
		}
	}

	public HitData(RaycastHit hitData) {
		distance = hitData.distance;
		point = hitData.point;
		normal = hitData.normal;
		transform = hitData.transform;
	}

	public HitData(RaycastHit2D hitData) {
		distance = hitData.distance;
		point = hitData.point;
		normal = hitData.normal;
		transform = hitData.transform;
	}
}
