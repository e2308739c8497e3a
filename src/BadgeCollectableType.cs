/*
 * Names the badge kinds a pup level can award, with NONE for no badge.
 */
using UnityEngine;

public enum BadgeCollectableType { BarrelRoll, Boost, Loop, Spin, ForwardRoll, NONE }
