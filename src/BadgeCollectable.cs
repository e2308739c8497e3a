/*
 * A spinning badge pickup whose model turns 360 degrees a second. On collection it reports its
 * badge type to the scene controller found in Awake, then lets the base class notify listeners and
 * destroy it.
 */
using UnityEngine;

public class BadgeCollectable : Collectable
{
	protected const float spinSpeed = 360f;

	public BadgeCollectableType badgeType;
	public GameObject model;
	private GameSceneController sceneController;

	public void Awake()
	{
		sceneController = GameObject.FindObjectOfType<GameSceneController>();
	}

	protected void Update()
	{
		model.transform.localEulerAngles += new Vector3(0, spinSpeed * Time.deltaTime, 0);
	}

	protected override void OnCollected()
	{
		Debug.Log("Badge collectable '" + badgeType.ToString() + "' collected.");
		sceneController.OnCollectBadge(badgeType);
		base.OnCollected();
	}
}
