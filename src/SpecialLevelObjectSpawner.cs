/*
 * Spawns, at its own position and under its own parent, the special object chosen from the data
 * asset by the current pup and level. It then moves the sparkles under the new instance and
 * removes itself.
 */
using UnityEngine;

[System.Serializable]
public class PupSpecialObjectData
{
    public Puppy puppy;
    public ResourceGameObject specialObjectPrefab;
}

public class SpecialLevelObjectSpawner : MonoBehaviour
{
	public PupSpecialObjectLevelDataAsset pupSpecialObjectLevelDataAsset;
	public GameObject sparkles;

	public void Start()
	{
		GameObject specialObject = pupSpecialObjectLevelDataAsset.GetSpecialObjectLevelData(ApplicationModel.CurrentPup, ApplicationModel.currentLevel).specialObjectPrefab.Get() as GameObject;
		GameObject instance = Instantiate(specialObject);
		instance.transform.SetParent(transform.parent);
		instance.transform.position = transform.position;

		// The sparkles keep their world placement while switching parent, so they survive this
		// spawner's destruction.
		sparkles.transform.SetParent( instance.transform, true );

		Destroy(gameObject);
	}
}
