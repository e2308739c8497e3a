/*
 * A level segment prefab tagged with the badge type it carries.
 */
using UnityEngine;

public class BadgeLevelSegment : LevelSegment {

    public BadgeCollectableType badgeType;
}
