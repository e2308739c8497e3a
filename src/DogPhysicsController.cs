/*
 * Moves a physics body each physics step to the dog controller's position and passes its collision
 * enter, stay and exit events to that controller. The child colliders gathered in Awake can be
 * switched on or off together.
 */
using UnityEngine;

public class DogPhysicsController : MonoBehaviour 
{
	public DogController dogController;
	private Rigidbody rBody;
    private Collider[] colliders;
	
    public void Awake()
    {
        colliders = GetComponentsInChildren<Collider>();
    }

	public void Start () 
	{
		dogController = transform.parent.GetComponent<DogController>();
		
		// This must follow the parent lookup above. Afterwards the body sits under the root, so it
		// no longer inherits the dog's transform and follows it only through MovePosition.
		transform.parent = transform.parent.root;

		rBody = GetComponent<Rigidbody>();
	}
	
	protected void FixedUpdate () 
	{
		rBody.MovePosition(dogController.transform.position);		
	}

	private void OnCollisionEnter (Collision collision)
    {
        dogController.OnCollisionEnter(collision);
	}
	
    private void OnCollisionStay(Collision collisionInfo)
    {
        dogController.OnCollisionStay(collisionInfo);
    }

    private void OnCollisionExit(Collision collisionInfo)
    {
        dogController.OnCollisionExit(collisionInfo);
    }

    public void EnableColliders()
    {
        for (int i = 0; i < colliders.Length; i++)
            colliders[i].enabled = true;
    }

    public void DisableColliders()
    {
        for (int i = 0; i < colliders.Length; i++)
            colliders[i].enabled = false;
    }
}
