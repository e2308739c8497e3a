/*
 * Stores a score and three collection flags and checks them against a target achievement.
 */
using UnityEngine;

[System.Serializable]
public class Achievement 
{
	public int score = 0;
	public bool goldenBoneCollected = false;
	public bool allBadgesCollected = false;
	public bool allSpecialsCollected = false;
	
	public bool achieves (Achievement targetAchievement)
	{
		
		// A negative target score skips the score test; target 20 passes score 25 and fails 15.
		// Target flags that are false are not checked.
		if (targetAchievement.score > -1 && score < targetAchievement.score) {
			return false;
		}

		if (targetAchievement.allBadgesCollected && !allBadgesCollected) {
			return false;
		}

		if (targetAchievement.allSpecialsCollected && !allSpecialsCollected) {
			return false;
		}

		if (targetAchievement.goldenBoneCollected && !goldenBoneCollected) {
			return false;
		}
		
		return true;
	}
}
