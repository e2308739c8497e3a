using UnityEngine;

/// <summary>
/// Steers the dog toward a touch target on a fixed plane while it flies forward along z. Speed
/// ramps up to maxSpeed and goes negative on a head-on hit.
/// </summary>
public class DogControllerStaticCamera : MonoBehaviour {

    private float _speed = 0;
    public float Speed
    {
        get { return _speed; }
    }

    public ParticleSystem[] contrails;
    public GameObject[] sparks;
    public Animator anim;

    /// <summary>
    /// These are half-widths of the steering area, so every target is clamped to -8..8 on x and y.
    /// </summary>
    public const float xMovementMax = 8.0f;
    public const float yMovementMax = 8.0f;
    public const float maxSpeed = 35;
    public const float acceleration = 15;

    public const float movementSmoothing = 5;

    private Vector2 currentMovementPos;
    
    private Vector3 lastTouchPos;
    private Vector3 startTouchPos;
    private bool isDrag;
    
    void Start() {
        Application.targetFrameRate = 60;
        currentMovementPos = Vector2.zero;
    }

    public void DoABarrelRoll() {
        anim.Play("LoopTheLoop");
    }

    void UpdateMovement()
    {
        // The clamp runs before the lerp so that collision nudges and touch input can never move
        // the target outside the steering box.
        currentMovementPos.x = Mathf.Clamp(currentMovementPos.x, -xMovementMax, xMovementMax);
        currentMovementPos.y = Mathf.Clamp(currentMovementPos.y, -yMovementMax, yMovementMax);

        
        Vector3 nextPos = transform.position;

        // This lerp is scaled by frame time. At a 0.02 s step it closes 0.02*5, or 10%, of the
        // remaining gap each call.
        nextPos.x = Mathf.Lerp(nextPos.x, currentMovementPos.x, Time.deltaTime * movementSmoothing);
        nextPos.y = Mathf.Lerp(nextPos.y, currentMovementPos.y, Time.deltaTime * movementSmoothing);
        
        
        // Maps x from -8..8 to 0..1 for the animator. For example, x=4 gives (4+8)/16 = 0.75.
        anim.SetFloat("NormalisedPos", (nextPos.x + xMovementMax) / (xMovementMax * 2));
        
        nextPos.z += Speed * Time.deltaTime;
        
        // MovePosition moves the body through the physics system rather than teleporting the
        // transform.
        GetComponent<Rigidbody>().MovePosition(nextPos);
    }

    void OnCollisionEnter(Collision collision)
    {
		// Resetting the target to the current position stops the dog pushing further into whatever
		// it hit.
		currentMovementPos.x = transform.position.x;
		currentMovementPos.y = transform.position.y;

        foreach(ContactPoint contact in collision.contacts)
        {
            if (contact.thisCollider.tag.Equals("LeftWing"))
            {
                sparks[0].SetActive(true);
                
                // Hit on the ACTUAL side of the vehicle!!!
                // I'm not sure how it is possible for walls on both sides to have collisions on the same vehicle
                // detectable on the same frame.
                if (contact.normal.z < 0)
                {
                    // Nudges the target one unit away from a wall touching the left wing. The next
                    // clamp keeps the result in range.
                    currentMovementPos.x++;    
                }
            }
            else if (contact.thisCollider.tag.Equals("RightWing"))
            {
                sparks[1].SetActive(true);
                
                // Hit on the ACTUAL side of the vehicle!!!
                // I'm not sure how it is possible for walls on both sides to have collisions on the same vehicle
                // detectable on the same frame.
                if (contact.normal.z < 0)
                {
                    currentMovementPos.x--;
                }
            }
            else if (contact.normal.z < 0)
            {
                // Stop the car when it hits a surface...
                _speed = -8.0f;

                // Speed is now -8, so the dog backs off briefly. At 15 units/s² it takes about 0.5
                // s to reach zero and about 2.9 s to regain 35. The contrails go out at once
                // instead of waiting for the threshold check.
                foreach (ParticleSystem contrail in contrails)
                {
                    if (contrail.isPlaying)
                    {
                        contrail.Stop();
                    }
                }
                
                // Only the first head-on contact is handled, giving one speed reset per collision.
                break;
            }
        }
    }

    /// <summary>
    /// This runs every physics step while contact lasts, so the wing nudges repeat until the dog is
    /// clear.
    /// </summary>
    void OnCollisionStay(Collision collisionInfo)
    {
        currentMovementPos.x = transform.position.x;
        currentMovementPos.y = transform.position.y;

        foreach (ContactPoint point in collisionInfo.contacts)
        {
            if (point.thisCollider.tag.Equals("LeftWing"))
            {
                sparks[0].SetActive(true);

                // Hit on the ACTUAL side of the vehicle!!!
                // I'm not sure how it is possible for walls on both sides to have collisions on the same vehicle
                // detectable on the same frame.
                if(point.normal.z < 0)
                {
                    currentMovementPos.x++;
                }
            }
            else if (point.thisCollider.tag.Equals("RightWing"))
            {
                sparks[1].SetActive(true);
                
                // Hit on the ACTUAL side of the vehicle!!!
                // I'm not sure how it is possible for walls on both sides to have collisions on the same vehicle
                // detectable on the same frame.
                if(point.normal.z < 0)
                {
                    currentMovementPos.x--;
                }
            }
        }
    }

    /// <summary>
    /// Both sparks turn off on any exit.
    /// </summary>
    void OnCollisionExit(Collision collisionInfo)
    {
        sparks[0].SetActive(false);
        sparks[1].SetActive(false);
    }

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so acceleration does not
        // depend on frame rate.
        _speed += acceleration * Time.deltaTime;

        if (_speed > maxSpeed)
            _speed = maxSpeed;

        if (Input.GetMouseButton(0) || Input.touchCount > 0)
        {
            // Make ray from touch input and test if it collides with the touch sensor collider.
            Ray touchRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            
            // Only the TouchCollider layer is tested, up to 100 units away. Steering uses the
            // hit's texture coordinate, which is only meaningful on a mesh collider.
            if(Physics.Raycast(touchRay, out hit, 100.0f, 1 << LayerMask.NameToLayer("TouchCollider")))
            {
                Debug.Log("Tex " + hit.textureCoord);
                      
                // Move cart according to hit position of touch ray.
                currentMovementPos.x = (hit.textureCoord.x * (xMovementMax * 2.0f)) - xMovementMax;
                // Maps UV 0..1 to -8..8. For example, u=0.25 gives 0.25*16-8 = -4.
                currentMovementPos.y = (hit.textureCoord.y * (yMovementMax * 2.0f)) - yMovementMax;
            }
        }

        UpdateMovement();
        // Contrails play only within 1.75 of top speed, that is above 33.25.
        if (Speed > maxSpeed - 1.75f)
        {
            foreach (ParticleSystem contrail in contrails)
            {
                if (!contrail.isPlaying)
                {
                    contrail.Play();
                }
            }
        }
        else
        {
            foreach (ParticleSystem contrail in contrails)
            {
                if (contrail.isPlaying)
                {
                    contrail.Stop();
                }
            }
        }
    }
}
