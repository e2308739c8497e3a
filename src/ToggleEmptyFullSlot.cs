/*
 * Shows either an empty or a full object; IsFull needs full active and empty inactive in the
 * hierarchy.
 */
using UnityEngine;

public class ToggleEmptyFullSlot : MonoBehaviour 
{

	public GameObject empty;
	public GameObject full;

	public bool IsFull
	{
		get
		{
			return !empty.activeInHierarchy && full.activeInHierarchy;
		}
	}

	public void SetFull(bool isFull)
	{
		empty.SetActive(!isFull);
		full.SetActive(isFull);
	}
}
