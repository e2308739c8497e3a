/*
 * Maps each badge type to segment prefabs that a level can swap in.
 */
using System;
using UnityEngine;

[Serializable]
public class BadgeSegmentsData
{
    public BadgeCollectableType badgeType;
    public BadgeLevelSegment[] segments;
}

public class BadgeLevelSegmentChooser : MonoBehaviour
{
    public BadgeSegmentsData[] badgeSegmentsData;

    /// <summary>
    /// Returns a random prefab from the first entry with that type, or null when no entry matches.
    /// </summary>
    public GameObject GetBadgeSegment(BadgeCollectableType badgeType)
    {
        for (int i = 0; i < badgeSegmentsData.Length; i++)
        {
            if (badgeSegmentsData[i].badgeType == badgeType)
                return badgeSegmentsData[i].segments[UnityEngine.Random.Range(0, badgeSegmentsData[i].segments.Length)].gameObject;
        }

        return null;
    }
}
