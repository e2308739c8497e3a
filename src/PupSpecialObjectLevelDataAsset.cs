/*
 * Asset of per-pup special-object level data. A lookup uses the first entry whose puppy matches
 * and asks it for the level's data, returning null when no pup matches.
 */
using UnityEngine;

public class PupSpecialObjectLevelDataAsset : ScriptableObject
{
    public PupSpecialObjectLevelData[] pupSpecialObjectLevelData;

    public SpecialObjectLevelData GetSpecialObjectLevelData(Puppy pup, int levelIndex)
    {
        for (int i = 0; i < pupSpecialObjectLevelData.Length; i++)
        {
            if (pupSpecialObjectLevelData[i].puppy == pup)
            {
                return pupSpecialObjectLevelData[i].GetSpecialObjectLevelData(levelIndex);
            }
        }

        return null;
    }
}
