using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A path of nodes along which pickups are placed; raises AllPickupsCollectedEvent when the last
/// one is taken.
/// </summary>
public class PickupPath : MonoBehaviour
{
	public event System.Action<PickupPath> AllPickupsCollectedEvent = delegate {};
	
	public GameObject prefab;
	public int nodeCount;
	[SerializeField]public int pickupCount;
	[SerializeField]public Color pathColor = Color.cyan;
	[SerializeField]public bool pathVisible = true;
	
	public List<Transform> nodeTransforms = new List<Transform>();
	
	private Collectable[] pickups;
	
	protected void OnDrawGizmos()
	{
		Vector3[] nodes = new Vector3[nodeTransforms.Count];
		for(int i = 0; i < nodeTransforms.Count; i++)
		{
			nodes[i] = transform.TransformPoint(nodeTransforms[i].localPosition);
		}
		
		if(pathVisible && nodeTransforms.Count > 0)
			iTween.DrawPath(nodes, pathColor);
		
		if(nodeTransforms != null && nodeTransforms.Count > 0)
		{
			// Spacing puts the first pickup at the path start and the last at its end; with four
			// pickups delta is one third. A single pickup sits at the path start.
			float delta = pickupCount > 1 ? 1 / ((float)pickupCount - 1) : 0;
			
			for(int i = 0; i < pickupCount; i++)
			{
				Vector3 pos = iTween.PointOnPath(nodeTransforms.ToArray(), delta * i);
				Gizmos.DrawSphere(pos, 0.5f);
			}
		}
	}
	
	public void PickupsSpawned(Collectable[] spawnedOrbs)
	{
		pickups = spawnedOrbs;
	}
	
	/// <summary>
	/// Counts pickups not yet destroyed; a count of 1 or less is treated as all collected, since
	/// the one just taken may still be counted.
	/// </summary>
	public void OnPickupCollected()
	{
		int uncollectedPickups = 0;
		for(int i = 0; i < pickups.Length; i++)
		{
			if(pickups[i] != null)
				uncollectedPickups++;
		}
		
		if(uncollectedPickups <= 1)
		{
			OnAllCollected();
		}
	}
	
	public void OnAllCollected()
	{
		AllPickupsCollectedEvent(this);
	}
}
