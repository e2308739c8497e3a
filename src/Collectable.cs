/*
 * Base pickup: when a Player-tagged collider touches it, it invokes OnCollectedEvent if a listener
 * is attached, then destroys its own object.
 */
using UnityEngine;

public class Collectable : MonoBehaviour
{
	public System.Action OnCollectedEvent;
	
	public virtual void OnTriggerEnter(Collider other)
	{
		if(other.tag.Equals("Player"))
		{
			OnCollected();
		}
	}

	protected virtual void OnCollected()
	{
		if(OnCollectedEvent != null)
		{
			OnCollectedEvent.Invoke();
		}

		Destroy(gameObject);
	}
}
