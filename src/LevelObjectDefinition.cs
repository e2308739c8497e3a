/*
 * Pairs a level object type with prefab variants, one picked at random per spawn.
 */
using UnityEngine;
using System;

[Serializable]
public class LevelObjectDefinition
{
	public string name;
	public LevelObjectType type;
	public GameObject[] prefabs;

	public GameObject GetPrefab()
	{
		return prefabs[UnityEngine.Random.Range(0, prefabs.Length)];
	}
}
