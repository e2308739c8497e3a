/*
 * Builds the current pup's level in the scene from data assets. Init picks the level name by pup
 * and level index, the skin by environment, and the badge type count. SpawnLevel then loads the
 * definition and skin, chooses an optional golden bone segment, and lays segments end to end along
 * z under levelSegmentParent. Badge chooser segments are filled from a cycling list of the pup's
 * badge types, and odd-numbered levels are mirrored. Each spawned segment gets its skin and flags
 * before InstantiateComponents replaces its placeholders.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelManager : MonoBehaviour
{
	public Transform levelSegmentParent;
	public Transform cameraLevelObjectTransform;
	[HideInInspector]
	public string spawnLevelDEBUG = string.Empty;
	[HideInInspector]
	public string levelSkinDEBUG = string.Empty;

	public GameObject tutorialSegment;

	public LevelCollection levelCollection;
	public LevelSkinCollection levelSkinCollection;
	public PupLevelNameDataAsset pupLevelNameDataAsset;
	public PupLevelBadgeDataAsset pupLevelBadgeDataAsset;


	[HideInInspector]
	public string levelNameToSpawn;
	[HideInInspector]
	public string levelSkinName;
	[HideInInspector]
	public int numberOfBadgeTypes;

	private Puppy currentPuppy;

	public bool destroyNonMatchingPlaceholders = true;
	public bool dontDestroyPlaceholders;

	/// <summary>
	/// Static, so shared by every LevelManager; LevelSegment.PrepareObjectForBatching appends
	/// renderer objects to it.
	/// </summary>
	public static List<GameObject> batchingRootObjects = new List<GameObject>();

	#region Public Methods

	public void Init()
	{
		currentPuppy = ApplicationModel.CurrentPup;
		levelNameToSpawn = pupLevelNameDataAsset.GetLevelNamesForPup(currentPuppy)[ApplicationModel.currentLevel];
		levelSkinName = GetSkinNameForEnvironment(ApplicationModel.CurrentEnvironment);
		// Level index 2 gives 3, so the first three entries of the pup's badge list are
		// considered.
		numberOfBadgeTypes = ApplicationModel.currentLevel + 1;

		SpawnLevel(levelNameToSpawn);
	}

	public bool HasLevelGenerated()
	{
		if (!levelSegmentParent)
		{
			Debug.LogError("No level segment parent to clear");
			return false;
		}

		if (levelSegmentParent.childCount > 0)
			return true;

		return false;
	}

	public void ClearAllLevelSegments()
	{
		if (HasLevelGenerated())
		{
			// Children are copied out first because destroying them while enumerating the
			// transform would change the set being walked.
			List<Transform> children = new List<Transform>();
			foreach (Transform child in levelSegmentParent)
			{
				children.Add(child);
			}
			children.ForEach(child => DestroyImmediate(child.gameObject));
		}
	}

	public void SpawnLevel(string levelName)
	{
		Debug.Log("Spawning level '" + levelName + "'.");

		LevelDefinition levelDef = levelCollection.GetLevelDefinitionByName(levelName);
		// GetLevelDefinitionByName falls back to the first entry, so this fires only when the
		// resolved asset itself is null.
		if (levelDef == null)
		{
			Debug.LogError("Could not spawn level '" + levelName + "' as it does not exist!");
			return;
		}

		LevelSkin levelSkin = levelSkinCollection.GetLevelSkinByName(levelSkinName);
		if (levelSkin == null)
		{
			Debug.LogWarning("Level '" + levelName + "' does not have level object definitions! Objects will spawn as placeholders.");
		}

		int goldenBoneLevel = levelCollection.GetGoldenBoneLevelForPup(ApplicationModel.CurrentPup);
		int randomSegmentWithPickupPaths = -1;
		// The golden bone goes on one random segment that has pickup paths; a level with no such
		// segment gets none.
		if (ApplicationModel.currentLevel == goldenBoneLevel && levelDef.SegmentsWithPickupPaths.Length > 0) // We want to spawn a golden bone on this level
		{
			randomSegmentWithPickupPaths = levelDef.SegmentsWithPickupPaths[UnityEngine.Random.Range(0, levelDef.SegmentsWithPickupPaths.Length)];
		}

		SpawnLevelSegments(levelDef, levelSkin, randomSegmentWithPickupPaths);

		// Without a skin the level keeps its placeholders and gets no sky object, skybox or fog.
		if (levelSkin == null)
			return;

		if (levelSkin.cameraLevelObjectPrefab != null)
		{
			GameObject cameraLevelObject = Instantiate(levelSkin.cameraLevelObjectPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			cameraLevelObject.transform.SetParent(cameraLevelObjectTransform, false);
		}

		if (levelSkin.skybox != null)
			RenderSettings.skybox = levelSkin.skybox;

		// Fog colour is set on every skinned spawn, replacing whatever global fog colour was there
		// before.
		RenderSettings.fogColor = levelSkin.fogColour;
	}
	#endregion

	#region Protected Methods

	protected void SpawnLevelSegments(LevelDefinition levelDef, LevelSkin levelSkin, int goldenBoneSegment)
	{
		// Existing segments are removed first, so calling SpawnLevel again replaces the level
		// instead of appending to it.
		ClearAllLevelSegments();
		levelDef.CalculateBadgeSegments();

		List<BadgeCollectableType> badgeTypes = GetBadgeTypes(currentPuppy, numberOfBadgeTypes);
		// One badge type per badge chooser segment, cycled from the pup's list.
		List<BadgeCollectableType> levelBadgesToSpawn = GetBadgesToSpawnList(badgeTypes, levelDef.NumberOfBadgeSegments);

		LevelSegment levelSegment = null;
		// previousMax is the running z where the next segment starts; each spawn moves it forward
		// by that segment's length.
		float previousMax = levelSegmentParent.transform.position.z;

		bool mirror = ApplicationModel.currentLevel % 2 == 1 ? true : false;
		Debug.Log("MIRRORED: " + mirror);

		//spawn the floor generator (a level without a skin has no floor)
		FloorMeshGenerator floorMeshGenerator = levelSkin != null ? Instantiate(levelSkin.floorGeneratorPrefab).GetComponent<FloorMeshGenerator>() : null; 

		for (int i = 0; i < levelDef.levelSegments.Length; i++)
		{
			if (levelDef.levelSegments[i] == null)
			{
				Debug.LogWarning("Level segment at index " + i + " is null in level '" + levelDef.name + "'. Skipping spawning of this segment.");
				continue;
			}

			if (levelDef.levelSegments[i].GetComponent<BadgeLevelSegmentChooser>() != null)
			{
				// With no badges left, the chooser segment is dropped entirely and the next
				// segment starts where this one would have.
				if (levelBadgesToSpawn.Count == 0)
					continue;

				levelSegment = SpawnBadgeSegment(levelDef.levelSegments[i], ref previousMax, ref levelBadgesToSpawn);
			}
			else
				levelSegment = SpawnSegment(levelDef.levelSegments[i], ref previousMax);

			// These must be set before InstantiateComponents below; the segment's own Start call
			// comes later and spawns nothing more once objects are instantiated.
			levelSegment.levelSkin = levelSkin;
			// Compared with the raw index into levelSegments, including skipped null entries; -1
			// never matches.
			levelSegment.spawnGoldenBone = i == goldenBoneSegment ? true : false;
			levelSegment.destroyNonMatchingPlaceholders = destroyNonMatchingPlaceholders;
			levelSegment.dontDestroyPlaceholders = dontDestroyPlaceholders;


			if (i != levelDef.levelSegments.Length - 1 && mirror == true) // Mirror every segment except the last level segment, so that the end of the segment points towards positive z.
			{
				levelSegment.InstantiateComponents(mirror);
			}
			else
				levelSegment.InstantiateComponents(false);
			
			if (i == 0 && floorMeshGenerator != null)
			{
				//snap the floor to fit under the first level segment
				Vector3 floorGridPosition = levelSegment.transform.position;
				floorGridPosition.y -= 4;
				floorMeshGenerator.gameObject.transform.position = floorGridPosition;
			}
			else if (i == levelDef.levelSegments.Length - 1 && floorMeshGenerator != null)
			{
				// Floor length runs from the floor's start to the last segment's far end: a floor
				// at z 0 and a last segment at z 80 of length 20 give 100. A one-segment level
				// takes only the first branch.
				Vector3 floorGridEndPosition = levelSegment.transform.position;
				floorGridEndPosition.z += levelSegment.length;
				floorMeshGenerator.entireFloorLength = floorGridEndPosition.z - floorMeshGenerator.gameObject.transform.position.z;
			}
		}
	}

	protected LevelSegment SpawnSegment(GameObject segmentObj, ref float previousMax)
	{
		GameObject newSegmentObj = Instantiate(segmentObj, levelSegmentParent.transform.position, Quaternion.identity) as GameObject;
		LevelSegment levelSegment = newSegmentObj.GetComponent<LevelSegment>();

		Vector3 newPos = newSegmentObj.transform.position;
		// Segments keep the prefab's x but take z from the running end and y from the parent.
		newPos.z = previousMax;
		newPos.y = levelSegmentParent.transform.position.y;
		newSegmentObj.transform.position = newPos;

		newSegmentObj.transform.SetParent(levelSegmentParent);

		previousMax = newPos.z + levelSegment.length;

		return levelSegment;
	}

	protected LevelSegment SpawnBadgeSegment(GameObject badgeSegmentChooserObj, ref float previousMax, ref List<BadgeCollectableType> validBadgeTypes)
	{
		BadgeLevelSegmentChooser chooser = badgeSegmentChooserObj.GetComponent<BadgeLevelSegmentChooser>();
		// Takes the head of the list and removes it, so successive badge segments walk through the
		// queue in order.
		BadgeCollectableType badgeType = validBadgeTypes[0];
		validBadgeTypes.RemoveAt(0); // Remove used badge type

		return SpawnSegment(chooser.GetBadgeSegment(badgeType), ref previousMax);
	}

	protected List<BadgeCollectableType> GetBadgeTypes(Puppy puppy, int numOfBadgeTypes)
	{
		List<BadgeCollectableType> badgeTypes = new List<BadgeCollectableType>();

		PupLevelBadgeData pupData = null;
		for (int i = 0; i < pupLevelBadgeDataAsset.pupLevelBadgeData.Length; i++)
		{
			if (pupLevelBadgeDataAsset.pupLevelBadgeData[i].puppy == puppy)
			{
				pupData = pupLevelBadgeDataAsset.pupLevelBadgeData[i];
				break;
			}
		}

		// Boost entries are skipped but still use up a slot, so fewer types can come back: badges
		// [Boost, X, Y] with count 2 give [X].
		for (int i = 0; i < numOfBadgeTypes; i++)
		{
			// We never want to spawn boost badges in levels
			if (pupData.levelBadges[i] == BadgeCollectableType.Boost)
				continue;

			badgeTypes.Add(pupData.levelBadges[i]);
		}

		return badgeTypes;
	}

	protected List<BadgeCollectableType> GetBadgesToSpawnList(List<BadgeCollectableType> badgeTypes, int badgeCount)
	{
		List<BadgeCollectableType> result = new List<BadgeCollectableType>();

		// Without badge segments or usable types the list is empty, and every chooser segment is
		// skipped.
		if (badgeCount == 0 || badgeTypes.Count == 0)
			return result;

		int currentBadgePointer = 0;
		for (int i = 0; i < badgeCount; i++)
		{
			result.Add(badgeTypes[currentBadgePointer]);

			currentBadgePointer++;
			// Wraps around: types [A, B] and 5 segments give A, B, A, B, A.
			if (currentBadgePointer >= badgeTypes.Count)
				currentBadgePointer = 0;
		}
		return result;
	}

	protected string GetSkinNameForEnvironment(LevelEnvironment environment)
	{
		// Returned names must match skin asset names in the skin collection; unknown environments
		// use the snow skin.
		switch(environment)
		{
			case LevelEnvironment.SNOWY:
			return "SnowSkin";

			case LevelEnvironment.VOLCANO:
			return "JungleSkin";

			case LevelEnvironment.DESERT:
			return "DesertSkin";

			default:
			return "SnowSkin";
		}
	}
	#endregion

}
