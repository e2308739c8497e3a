/*
 * Per-pup, per-level data for a special object: empty and full UI sprite resource references and
 * its prefab.
 */
using System;
using UnityEngine;

[Serializable]
public class SpecialObjectLevelData
{
    public int levelIndex;
    [ResourceObject(typeof(Sprite))]
    public string uiSpecialObjectEmptySprite;
    [ResourceObject(typeof(Sprite))]
    public string uiSpecialObjectFullSprite;
    public ResourceGameObject specialObjectPrefab;
}

[Serializable]
public class PupSpecialObjectLevelData
{
    public Puppy puppy;
    public SpecialObjectLevelData[] specialObjectLevelData;

    /// <summary>
    /// Matches the levelIndex field, not the array position; null when no entry has that index.
    /// </summary>
    public SpecialObjectLevelData GetSpecialObjectLevelData(int levelIndex)
    {
        for(int i = 0; i < specialObjectLevelData.Length;i++)
        {
            if (specialObjectLevelData[i].levelIndex == levelIndex)
                return specialObjectLevelData[i];
        }

        return null;
    }
}
