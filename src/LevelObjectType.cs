/*
 * Identifies kinds of level objects by id, with a display name and an asset listing the types.
 */
using UnityEngine;
using System;

[Serializable]
public class LevelObjectType
{
	public int index;
	public string name = string.Empty;
	public string id = string.Empty;

	public override string ToString()
	{
		return name;
	}

	/// <summary>
	/// Equality, hashing and the operators use only id; name and index are ignored. LevelSkin
	/// lookups match on name instead.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj is LevelObjectType && ((LevelObjectType)obj).id == id)
			return true;

		return false;
	}

	public override int GetHashCode()
	{
		return id.GetHashCode();
	}

	public static bool operator !=(LevelObjectType a, LevelObjectType b)
	{
		if (a.id.Equals(b.id))
			return false;
		return true;
	}

	public static bool operator ==(LevelObjectType a, LevelObjectType b)
	{
		if (a.id.Equals(b.id))
			return true;
		return false;
	}
}

[Serializable]
public class LevelObjectTypeCollection : ScriptableObject
{
	public LevelObjectTypeData[] typeData;

	private static LevelObjectTypeCollection instance = null;
	const string assetPath = "Assets/Workspace/GameScene/LevelGeneration/Assets/LevelObjectTypeCollection.asset";
}

[Serializable]
public class LevelObjectTypeData
{
	/// <summary>
	/// Name and id pairs listed in the collection asset; id is hidden from the inspector.
	/// </summary>
	public string name;
	[HideInInspector]
	public string id;
}
