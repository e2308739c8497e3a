/*
 * Each frame, sweeps a sphere from this camera toward the dog and lowers the alpha of
 * obstacle-layer meshes in the way, down to a floor of 0.4.
 */
using UnityEngine;

public class FadeObstructors : MonoBehaviour {
    public float radius;
    public GameObject dog;
    private Camera cam;
	
	// Use this for initialization
	void Start () {
        cam = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
        float dist = (dog.transform.position - transform.position).magnitude;
        // Sweep length is the camera-to-dog distance, but its direction is the camera's forward
        // axis.
        RaycastHit[] hits = Physics.SphereCastAll(transform.position, radius, cam.transform.forward, dist, 1<<LayerMask.NameToLayer("Obstacle"));

        foreach (RaycastHit hit in hits) {
            Color c = (hit.collider.gameObject.GetComponent<MeshRenderer>()).material.color;
            // Alpha drops 5 per second, so from 1.0 it hits the 0.4 floor in about 0.12 seconds.
            c.a -= Time.deltaTime * 5;
            if (c.a < 0.4) {
                c.a = 0.4f;
            }
            (hit.collider.gameObject.GetComponent<MeshRenderer>()).material.color = c;
        }
	}
}
