/*
 * Turns a segment's placeholder LevelObjects into skin prefabs and fills its pickup paths with
 * bone pickups. LevelManager sets the skin, mirroring and placeholder flags, then calls
 * InstantiateComponents; in play mode Start also calls it, but a segment already instantiated
 * spawns nothing more. Mirroring negates the world x of every spawned object and pickup, and flips
 * Environment objects with a negative x scale. The bone prefab is loaded from Resources by skin
 * name, and one pickup per segment may become the golden bone.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelSegment : MonoBehaviour
{
	public float length;
    [HideInInspector]
    public bool spawnSpecialCollectable = true;

	[HideInInspector]
	public LevelSkin levelSkin;
	[HideInInspector]
	public bool spawnGoldenBone;
	[HideInInspector]
	public bool destroyNonMatchingPlaceholders;
	[HideInInspector]
	public bool dontDestroyPlaceholders;

	public GameObject goldenBonePrefab;

	void Start()
	{
		if (Application.isPlaying)
			InstantiateComponents();
	}

	#region Public Methods
	/// <summary>
	/// Set only in play mode, so calls made in the editor can instantiate repeatedly.
	/// </summary>
	private bool objectsInstantiated = false;
	private bool mirror = false;
	public void InstantiateComponents(bool mirror = false)
	{
		// mirror is stored even when nothing is instantiated, so a later call overwrites it.
		this.mirror = mirror;
		if (objectsInstantiated == false)
		{
			if (Application.isPlaying)
			{
				// The Resources path is "bone_" plus the skin asset's name.
				if (!bonePrefab && levelSkin != null)
					bonePrefab = (GameObject)UnityEngine.Resources.Load("bone_" + levelSkin.name);

				objectsInstantiated = true;
			}

			InstantiateLevelObjects();

			// Are there any ORB Path objects as children of this level segment? Bones come from the
			// skin, so a segment without one has none.
			PickupPath[] pickupPaths = transform.GetComponentsInChildren<PickupPath>();
			if (pickupPaths.Length > 0 && bonePrefab)
				InstantiateOrbPaths(pickupPaths);
		}
	}
	#endregion

	#region Private Methods
	GameObject bonePrefab;

	private void InstantiateLevelObjects()
	{
		if (levelSkin == null)
			return;

		LevelObject[] levelObjects = GetComponentsInChildren<LevelObject>();

		for (int i = 0; i < levelObjects.Length; i++)
		{
			// Floating object placeholders are removed rather than replaced.
			if (levelObjects[i].type.name == "Floating1" || levelObjects[i].type.name == "Floating2")
			{
				Destroy(levelObjects[i].gameObject);
			}
			else
			{
				// Odd levels are the mirrored ones, so the Vertical1 and Vertical3 names are
				// exchanged before the skin lookup; this changes the type on the placeholder
				// itself.
				if(ApplicationModel.currentLevel % 2 == 1)
				{
					// swap vertical1 with vertical3
					if (levelObjects[i].type.name == "Vertical1")
						levelObjects[i].type.name = "Vertical3";
					else if (levelObjects[i].type.name == "Vertical3")
						levelObjects[i].type.name = "Vertical1";
				}
				
				InstantiateLevelObject(levelObjects[i]);
			}
				
		}
	}

	private void InstantiateLevelObject(LevelObject levelObject)
	{
		LevelObjectDefinition levelObjectDefinition = levelSkin.GetDefinitionByType(levelObject.type);

		if (levelObjectDefinition == null)
		{
			// Without a definition, the placeholder is either removed or kept with a warning.
			if (destroyNonMatchingPlaceholders)
				Destroy(levelObject.gameObject);
			else
				Debug.LogWarning("Level skin '" + levelSkin.name + "' does not have a definition for type '" + levelObject.type.ToString() + "'! Object will spawn as a placeholder.");

			return;
		}

		GameObject prefab = levelObjectDefinition.GetPrefab();

		if (prefab == null)
		{
			Debug.LogWarning("Level object definition for type '" + levelObjectDefinition.type.ToString() + "' in level object definitions '" + levelSkin.name + "' does not have a valid prefab! Object will spawn as a placeholder.");
			return;
		}

		// Mirroring negates world x, reflecting across the plane x = 0.
		Vector3 position = mirror ? new Vector3(levelObject.transform.position.x*-1, levelObject.transform.position.y, levelObject.transform.position.z) : levelObject.transform.position;

		GameObject newObject = Instantiate(prefab, position, levelObject.transform.rotation) as GameObject;

		if (levelObject.randomYRotation)
		{
			// Keeps the placeholder's x and z tilt and picks a random yaw.
			newObject.transform.rotation = Quaternion.Euler(new Vector3(levelObject.transform.rotation.eulerAngles.x, UnityEngine.Random.Range(0.0f, 360.0f), levelObject.transform.rotation.eulerAngles.z));
		}

		if (mirror && levelObject.type.name == "Environment")
		{
			Debug.Log("Mirroring environment: " + levelObject.name);
			newObject.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
		}

		if (levelObject.disableColliders)
		{
			// Destroy all colliders in the level object hierarchy
			var colliders = newObject.GetComponentsInChildren<Collider>();
			for (int j = 0; j < colliders.Length; j++)
			{
				Destroy(colliders[j]);
			}
		}

		// worldPositionStays true keeps the computed world position and rotation.
		newObject.transform.SetParent(transform, true);

		// With dontDestroyPlaceholders set, the placeholder stays next to its spawned object.
		if(dontDestroyPlaceholders == false)
				Destroy(levelObject.gameObject);
	}

	private void InstantiateOrbPaths(PickupPath[] pickupPaths)
	{
		// One path index is picked for the golden bone, which replaces that path's last pickup.
		int pickupPathContainingGoldenBone = UnityEngine.Random.Range(0, pickupPaths.Length);
		for(int j = 0; j < pickupPaths.Length; j++)
		{
			PickupPath pickupPath = pickupPaths[j];
			// An empty path is skipped; the remaining paths still get their pickups.
			if (pickupPath.nodeTransforms == null || pickupPath.nodeTransforms.Count == 0)
				continue;

			// This spreads the pickups evenly from 0 to 1 along the path. With pickupCount 5 the
			// step is 0.25. A single pickup sits at the path start.
			float distance = pickupPath.pickupCount > 1 ? 1.0f / (pickupPath.pickupCount - 1.0f) : 0;
			for (int i = 0; i < pickupPath.pickupCount; i++)
			{
				Vector3 position = iTween.PointOnPath(pickupPath.nodeTransforms.ToArray(), distance * i);
				GameObject orb = null;
				if(spawnGoldenBone && j == pickupPathContainingGoldenBone && i == pickupPath.pickupCount - 1)
				{
					orb = GameObject.Instantiate(goldenBonePrefab);
				}
				else
				{
					orb = GameObject.Instantiate(bonePrefab);
				}

				orb.transform.position = mirror ? new Vector3(position.x*-1, position.y, position.z) : position;
				orb.transform.SetParent(pickupPath.transform);
				// Each pickup reports its collection back to its own path.
				orb.GetComponent<Collectable>().OnCollectedEvent += pickupPath.OnPickupCollected;
			}

			// Passes the path every Collectable now under it.
			pickupPath.PickupsSpawned(pickupPath.GetComponentsInChildren<Collectable>());
		}
	}

	private void PrepareObjectForBatching(GameObject rootObject)
	{
		// Collects every GameObject holding a renderer under the root into the shared static
		// batching list.
		Renderer[] renderers = rootObject.GetComponentsInChildren<Renderer>();
		List<GameObject> rendererObjects = new List<GameObject>();

		for (int i = 0; i < renderers.Length; i++)
		{
			rendererObjects.Add(renderers[i].gameObject);
		}

		LevelManager.batchingRootObjects.AddRange(rendererObjects);
	}
	#endregion
}
