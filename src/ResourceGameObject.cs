using System;
using UnityEngine;

/// <summary>
/// A prefab referenced by its Resources path and loaded on demand.
/// </summary>
[Serializable]
public class ResourceGameObject {
	public string path;

	public GameObject Get() {
		return Resources.Load<GameObject>(path);
	}
}
