/*
 * Keeps the assigned animator's object hidden until a Player-tagged collider enters this trigger,
 * then shows it and plays its fly animation.
 */
using UnityEngine;

public class AirPatrollerTrigger : MonoBehaviour
{
	public Animator airPatroller;

	public void Awake()
	{
		airPatroller.gameObject.SetActive(false);
	}

	public void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			airPatroller.gameObject.SetActive(true);
			airPatroller.Play("airPatrollerFly");
		}
	}
}
