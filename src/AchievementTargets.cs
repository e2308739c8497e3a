/*
 * Asset listing achievement targets; each target's array index serves as its saved id.
 */
using UnityEngine;

public class AchievementTargets : ScriptableObject
{
	public Achievement[] achievementTargets;
	
}
