/*
 * Manages at most one trail renderer under this object. StartTrail spawns a fresh trail from the
 * prefab and Update eases its material colour toward the colour set by SetColour. StopTrail
 * detaches the trail so it stays where it is in the world, while a coroutine fades its alpha to
 * zero over 0.2 seconds and then destroys it.
 */
using UnityEngine;
using System.Collections;

public class ContrailController : MonoBehaviour {

    private const float maxAlpha = .5f;

	public GameObject contrailPrefab;

    TrailRenderer currentContrail;
	
    Color targetColour;
	
	public bool HasTrail
	{
		get
		{
			return currentContrail != null;
		}
	}

	#region Property
	
	public void SetColour (Color col)
	{
		targetColour = col;
        // Alpha is capped at 0.5, so even an opaque colour gives a half-transparent trail.
        targetColour.a = Mathf.Clamp(targetColour.a, 0, maxAlpha);
	}
	
	#endregion
	
	public void Start ()
	{
		SetColour(Color.white);
	}
	
	public void Update ()
	{
		if(HasTrail)
		{
			Renderer trailRenderer = currentContrail.GetComponent<Renderer>();
			// Each frame covers deltaTime × 3 of the remaining gap, about 5% at 60 fps, so the
			// colour approaches the target without a fixed end time.
			trailRenderer.material.color = Color.Lerp(trailRenderer.material.color, targetColour, Time.deltaTime * 3f);
		}
	}
	
	public void StartTrail ()
	{
		// Any current trail is released first, so only the new one stays attached.
		StopTrail();
		
		currentContrail = Instantiate(contrailPrefab).GetComponent<TrailRenderer>();
		currentContrail.transform.parent = this.transform;
		currentContrail.transform.localPosition = Vector3.zero;
	}
	
	public void StopTrail ()
	{
		if(HasTrail)
		{
			currentContrail.gameObject.transform.parent = null;
			
			GameObject trail = currentContrail.gameObject;
			
			StartCoroutine(StopTrailRoutine(0.2f, trail));
			
			currentContrail = null;
		}
	}
	
	private IEnumerator StopTrailRoutine (float time, GameObject trail)
	{
		float counter = 0f;
		
		Renderer r = trail.GetComponent<Renderer>();
		// A copy of the material, so fading this trail leaves the shared material untouched; the
		// renderer's own copy it replaces, and later the copy itself, are destroyed.
		Material rendererCopy = r.material;
		r.material = Instantiate(rendererCopy);
		Destroy(rendererCopy);
		Color initialCol = r.material.color;
		
		Color targetCol = initialCol;
		targetCol.a = 0f;
		
		while(counter < time)
		{
			counter += Time.deltaTime;
			r.material.color = Color.Lerp(initialCol, targetCol, counter / time);
			yield return new WaitForEndOfFrame();
		}
		
		r.material.color = targetCol;
		
		Destroy(r.material);
		Destroy(trail);
	}
}
