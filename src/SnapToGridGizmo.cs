/*
 * Grid snapping and grid display settings with a snap multiplier, and no behavior.
 */
using UnityEngine;

public class SnapToGridGizmo : MonoBehaviour
{

	[HideInInspector]
	public float snapValueModifier = 1.0f;
	public bool halfGridSnapping;
	public bool allowSnapToGrid = true;
	public bool showGrid = true;
}
