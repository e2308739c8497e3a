using System;
using UnityEngine;

/// <summary>
/// A ScriptableObject asset referenced by name and Resources path and loaded on demand.
/// </summary>
[Serializable]
public class ResourceScriptableObject {
	public string name;
	public string path;

	public ScriptableObject Get() {
		return (ScriptableObject)Resources.Load(path);
	}
}
