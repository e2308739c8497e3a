using UnityEngine;

public class LevelObject : MonoBehaviour
{
	/// <summary>
	/// This is compared by name or by id elsewhere, depending on the caller.
	/// </summary>
	public LevelObjectType type; // Typed in the Unity inspector, DON'T TOUCH!!!
	public bool randomYRotation;
	public bool disableColliders;
}
