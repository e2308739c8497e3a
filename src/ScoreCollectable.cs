/*
 * Pickup that adds one to the global score and notifies the scene controller found in Awake, then
 * runs the base collection.
 */
using UnityEngine;

public class ScoreCollectable : Collectable
{
	protected GameSceneController sceneController;
	
	public void Awake()
	{
		sceneController = GameObject.FindObjectOfType<GameSceneController>();
	}

	protected override void OnCollected()
	{
		ApplicationModel.Score ++;

		sceneController.OnCollectScore();

		base.OnCollected();
	}
}
