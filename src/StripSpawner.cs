/*
 * Spawns strips about spawnRate times per second at random offsets around this object, and sends
 * each one outward along its offset.
 */
using UnityEngine;

public class StripSpawner : MonoBehaviour {
    
    public float spawnRate;

    public GameObject strip;
    
    float elapsedTimeCounter;
	
	void Update () {
	    elapsedTimeCounter += Time.deltaTime;

	    if (elapsedTimeCounter > 1/spawnRate)
	    {
	        Vector3 spawnPos = new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0);

	        // Offsets closer than 5 units are skipped without resetting the counter, so a new
	        // offset is tried next frame; (3,4) has a squared length of 25 and passes.
	        if (spawnPos.sqrMagnitude < 5 * 5)
	        {
	            return;
	        }

            Vector3 moveDir = spawnPos;

	        BoostStrip newStrip = Instantiate(strip).GetComponent<BoostStrip>();
	        newStrip.transform.position = transform.position + spawnPos;
            newStrip.gameObject.transform.parent = transform;
                
	        newStrip.destination = newStrip.transform.position + (moveDir * 10);

	        elapsedTimeCounter = 0;
	    }
	}
}
