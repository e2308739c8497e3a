/*
 * Lists, per pup, the badge types for each level index, with a lookup by pup.
 */
using UnityEngine;
using System;

[Serializable]
public class PupLevelBadgeData
{
    public Puppy puppy;
    public BadgeCollectableType[] levelBadges;
}

public class PupLevelBadgeDataAsset : ScriptableObject
{
    public PupLevelBadgeData[] pupLevelBadgeData;

    /// <summary>
    /// First entry for the pup, or null.
    /// </summary>
    public PupLevelBadgeData GetBadgeDataForPup(Puppy pup)
    {
        foreach(PupLevelBadgeData data in pupLevelBadgeData)
        {
            if (data.puppy == pup)
                return data;
        }

        return null;
    }
}
