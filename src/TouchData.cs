using UnityEngine;

/// <summary>
/// One touch as TouchController hands it to receivers and default handlers.
/// </summary>
public class TouchData {
	public Vector3 position;
	public Vector3 deltaPosition;
	public int fingerId;
}
