/*
 * Defines SQLite table rows: a profile slot owns puppy records, each owning level records, each
 * owning badge records, linked by the integer id columns. Achievement rows carry a PuppyId and an
 * AchievementId.
 */
using UnityEngine;
using SQLite;

public class UProfile {
	[PrimaryKey,AutoIncrement]
	public int Id { get; set;}
	public int SlotId { get; set; }

	public bool IntroFirstPlay { get; set; }
	public bool FirstPlay { get; set; }
}

public class PuppyScoreData {
	[PrimaryKey,AutoIncrement]
	public int Id { get; set; }
	public int UProfileId { get; set; }
	public string PuppyName { get; set; }
}


public class LevelScoreData  {
	
	[PrimaryKey,AutoIncrement]

	public int Id { get; set; }
	public int PuppyScoreDataId { get; set; }
	public int LevelNumber { get; set; }
	public bool SpecialObjectCollected { get; set; }
}

public class BadgeData  {

	[PrimaryKey,AutoIncrement]

	public int Id { get; set; }
	public int LevelScoreDataId { get; set; }
	
	public string BadgeType { get; set; }

	public bool Matches(BadgeCollectableType badgeTypeEnum) {
		// Compares lowercased names, so a stored string matches the enum value of the same
		// spelling in any letter case.
		return badgeTypeEnum.ToString().ToLower() == BadgeType.ToLower();
	}

	public BadgeCollectableType GetBadgeCollectableType() {

		foreach (BadgeCollectableType bct in System.Enum.GetValues(typeof(BadgeCollectableType))) {
			if (Matches(bct)) {
				return bct;
			}
		}
		// Stored names that match no enum value map to NONE.
		return BadgeCollectableType.NONE;
	}
}

public class AchievementData  {
	[AutoIncrement,PrimaryKey]
	public int Id { get; set; }
	public int PuppyId { get; set; }
	public int AchievementId { get; set; }
}
