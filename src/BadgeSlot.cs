/*
 * Empty/full slot that also records which badge type it shows.
 */
using UnityEngine;

public class BadgeSlot : ToggleEmptyFullSlot
{
	public BadgeCollectableType type;
}
