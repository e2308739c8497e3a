/*
 * Stores the ordered segment prefabs that make up a level, along with collections that find levels
 * by name and golden bone levels by pup. Each LevelDefinition caches stats scanned from its
 * prefabs: which segments hold pickup paths, how many badge chooser segments and special
 * collectables it has, and its total bone count. The caches are plain private fields, so Unity
 * doesn't save them with the asset and each must be recalculated on a loaded instance.
 * LevelManager calls CalculateBadgeSegments before it reads the badge count.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

[Serializable]
public class PupGoldenBoneLevel
{
	public Puppy pup;
	public int levelIndex;
}

public class LevelCollection : ScriptableObject
{
	// List of all the level scriptable objet assets, used by the tools such as the level generation editor window
	public ResourceScriptableObject[] levelDefinitions;

	// List of pup types, and the level number that they should spawn their golden bone on
	public PupGoldenBoneLevel[] pupGoldenBoneLevels;

	/// <summary>
	/// Names of the non-null entries, in array order; null slots are left out, so positions here
	/// may not match indices in levelDefinitions.
	/// </summary>
	public string[] LevelNames
	{
		get
		{
			List<string> names = new List<string>();

			for (int i = 0; i < levelDefinitions.Length; i++)
			{
				if (levelDefinitions[i] != null)
					names.Add(levelDefinitions[i].name);
			}

			return names.ToArray();
		}
	}

	public LevelDefinition GetLevelDefinitionByName(string name)
	{
		for (int i = 0; i < levelDefinitions.Length; i++)
		{
			if (levelDefinitions[i] != null && levelDefinitions[i].name == name)
			{
				return (LevelDefinition)levelDefinitions[i].Get();
			}
		}

		// An unknown name still yields a level: the first entry, whatever its Get returns.
		Debug.LogError("LevelCollection: Level '" + name + "' does not exist in the level collection. Returning the first level in the list by default.");
		return (LevelDefinition)levelDefinitions[0].Get();
	}

	/// <summary>
	/// Returns -1 for a pup with no entry; SpawnLevel compares the result with the current level
	/// index.
	/// </summary>
	public int GetGoldenBoneLevelForPup(Puppy pup)
	{

		for (int i = 0; i < pupGoldenBoneLevels.Length; i++)
		{
			if (pupGoldenBoneLevels[i].pup == pup)
				return pupGoldenBoneLevels[i].levelIndex;
		}

		return -1;
	}
}

[Serializable]
public class LevelDefinition : ScriptableObject
{
	public GameObject[] levelSegments;
	[HideInInspector]
	public bool levelSegmentsFoldout;

	/// <summary>
	/// False until the index cache has been built by CalculateSegmentsWithPickupPaths or the
	/// SegmentsWithPickupPaths getter.
	/// </summary>
	public bool HasSegmentGotPickupPaths(int segmentIndex)
	{
		if (_segmentsWithPickupPaths == null)
			return false;

		return _segmentsWithPickupPaths.Contains(segmentIndex);
	}

	public void UpdateStats()
	{
		CalculateSegmentsWithPickupPaths();
		CalculateBadgeSegments();
		CalculateSpecialCollectables();
		CalculateBoneCollectables();
	}

	#region Cached Data
	private int[] _segmentsWithPickupPaths;
	public int[] SegmentsWithPickupPaths
	{
		get
		{
			// An empty array also triggers a rescan, so a level with no pickup paths is rescanned
			// on every read.
			if (_segmentsWithPickupPaths == null || _segmentsWithPickupPaths.Length == 0)
				CalculateSegmentsWithPickupPaths();

			return _segmentsWithPickupPaths;
		}
	}
	public void CalculateSegmentsWithPickupPaths()
	{
		List<int> result = new List<int>();

		for (int i = 0; i < levelSegments.Length; i++)
		{
			if (levelSegments[i] != null)
			{
				PickupPath pickupPath = levelSegments[i].GetComponentInChildren<PickupPath>();
				if(pickupPath != null)
					result.Add(i);
			}
		}

		_segmentsWithPickupPaths = result.ToArray();
	}

	private int _numberOfBadgeSegments;
	public int NumberOfBadgeSegments
	{
		get
		{
			return _numberOfBadgeSegments;
		}
	}
	/// <summary>
	/// Counts segment prefabs that carry a BadgeLevelSegmentChooser on their root object; the
	/// getter returns zero until this runs.
	/// </summary>
	public int CalculateBadgeSegments()
	{
		_numberOfBadgeSegments = 0;
		for (int i = 0; i < levelSegments.Length; i++)
		{
			if (levelSegments[i] != null)
			{
				BadgeLevelSegmentChooser chooser = levelSegments[i].GetComponent<BadgeLevelSegmentChooser>();

				if (chooser != null)
					_numberOfBadgeSegments++;
			}
		}
		return _numberOfBadgeSegments;
	}

	private int _numberOfSpecialCollectables;
	public int NumberOfSpecialCollectables
	{
		get
		{
			return _numberOfSpecialCollectables;
		}
	}
	public int CalculateSpecialCollectables()
	{
		_numberOfSpecialCollectables = 0;
		for (int i = 0; i < levelSegments.Length; i++)
		{
			if (levelSegments[i] != null)
			{
				// Counts LevelObjects anywhere under the segment whose type name is exactly
				// "SpecialCollectable".
				_numberOfSpecialCollectables += levelSegments[i].GetComponentsInChildren<LevelObject>().Where(obj => obj.type.name == "SpecialCollectable").Count();
			}
		}

		return _numberOfSpecialCollectables;
	}

	private int _numberOfBoneCollectables;
	public int NumberOfBoneCollectables
	{
		get
		{
			return _numberOfBoneCollectables;
		}
	}
	public int CalculateBoneCollectables()
	{
		_numberOfBoneCollectables = 0;
		for (int i = 0; i < levelSegments.Length; i++)
		{
			if (levelSegments[i] != null)
			{
				PickupPath[] pickupPaths = levelSegments[i].GetComponentsInChildren<PickupPath>();
				for (int j = 0; j < pickupPaths.Length; j++)
				{
					// Sums pickup counts over all paths, so paths of 5 and 3 give 8.
					_numberOfBoneCollectables += pickupPaths[j].pickupCount;
				}
			}
		}

		return _numberOfBoneCollectables;
	}

	#endregion
}
