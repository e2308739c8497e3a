/*
 * A badge that starts the player dog's boost before the normal badge pickup runs.
 */
using UnityEngine;

public class BoostBadgeCollectable : BadgeCollectable
{
	public override void OnTriggerEnter(Collider other)
	{
		if (other.tag.Equals("Player"))
		{
			other.GetComponent<DogPhysicsController>().dogController.StartBoost();
		}

		base.OnTriggerEnter(other);
	}
}
