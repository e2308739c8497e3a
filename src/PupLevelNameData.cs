/*
 * Holds each pup's ordered level names; LevelManager indexes them by the current level.
 */
using System;
using UnityEngine;

[Serializable]
public class PupLevelNameData
{
	public Puppy puppy;
	public string[] levelNames;
}

public class PupLevelNameDataAsset : ScriptableObject
{
	public PupLevelNameData[] pupLevelNameData;

	public string[] GetLevelNamesForPup(Puppy pup)
	{
		for (int i = 0; i < pupLevelNameData.Length; i++)
		{
			if (pupLevelNameData[i].puppy == pup)
				return pupLevelNameData[i].levelNames;
		}

		// Null when the pup has no entry.
		return null;
	}
}
