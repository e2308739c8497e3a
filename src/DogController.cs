/*
 * Flies the player dog. Touch drags move a clamped target point in X and Y. Update raises forward
 * speed toward a cap, which is higher while boosting, and UpdateMovement then eases the transform
 * toward the target and advances it along Z. UpdateBankMovement turns sideways motion into a
 * springy bank value for the animator. Wing contacts nudge the target away, while head-on hits set
 * speed to -8, end any boost and stop the contrails. Contrails run only near top speed, and timers
 * space out voice-over clips. Start hooks the touch handlers to the scene's TouchController.
 */
using UnityEngine;
using TeamUtility.IO;
using System.Collections;
using System.Collections.Generic;

public class DogController : MonoBehaviour
{
	#region Public Fields

	/// <summary>
	/// Movement box used by UpdateMovement: X within ±24, and Y from -7 (-8 plus 1 ground
	/// clearance) up to 8.5 (8 plus 0.5 sky clearance).
	/// </summary>
	public const float xMovementMax = 24f, yMovementMax = 8f, groundClearance = 1f, skyClearance = 0.5f;
	/// <summary>
	/// While boosting, speed is held near maxSpeed + boostModifier = 50 and grows at 4 × 15 = 60
	/// per second. Otherwise it grows at 15 per second up to 35.
	/// </summary>
	public const float maxSpeed = 35f, boostModifier = 15, boostTime = 2f, acceleration = 15f, movementSmoothing = 2f;
	/// <summary>
	/// Seconds between voice-over clips for collisions, for flying without collisions, and for
	/// going without touch movement.
	/// </summary>
	public const float collideVoTimeout = 3f, nonCollideVoTimeout = 7f, movementVoTimeout = 10f;

	public ContrailController[] contrails;
    public Color specialMoveContrailColour = Color.white;

	public ParticleSystem[] sparks;
	public Animator anim;
	public bool lockXMovement, lockYMovement;
	public bool interactionAllowed = true;
    public bool canMoveForward = true;

    [Header("Bank Values")]
    public float bankGravityValue = 20;
    public float bankDamening = 0.95f;
    public float bankAccleration = 2;
    public float bankMaxVelocity = 2;

    #endregion

    #region Private Fields

    /// <summary>
    /// Can go negative: a head-on collision sets it to -8, and acceleration in Update brings it
    /// back up.
    /// </summary>
    float _speed;

	/// <summary>
	/// World X/Y target the dog eases toward. Touch drags, collisions, HaltXYMovement and
	/// MoveToPosition all write here.
	/// </summary>
	Vector2 currentMovementPos;
	Vector3 previousPos;
	Vector3 lastTouchPos;

    bool isBoosting;
    float boostTimer;

    float currentBankValue;
    float currentBankVelocity;

    AudioSource sparksSource;

    /// <summary>
    /// Starts true, so the dog does not ease in X/Y until IsCutscene is set to false.
    /// </summary>
    bool isCutscene = true;

    FollowCam followCam;

    //voice over timers
    float collideVoTimer;
    float nonCollideVoTimer;
    float movementVoTimer;

    #endregion

    #region Properties

    public float Speed
	{
		get
		{
			return _speed;
		}
	}

    public bool IsBoosting { get { return isBoosting; } }

    public bool IsCutscene 
    {
        set 
        {
            // Leaving a cutscene makes the current position the target, so the dog does not jump
            // toward a stale target. Z is dropped in the conversion to Vector2.
            if( value == false)
            {
                currentMovementPos = transform.position;
            }
            isCutscene = value;
        }
    }

    #endregion

    #region Monobehaviour

    void Awake()
    {
        // A dedicated source, so the looping sparks sound can be started and stopped without
        // touching other audio.
        sparksSource = gameObject.AddComponent<AudioSource>();
        followCam = GameObject.FindObjectOfType<FollowCam>();
        sparksSource.clip = AudioManager.GetClip("sfx_ppaa_level_sparks").clip;
    }

    void Start()
    {
        currentMovementPos = Vector2.zero;

        //init voice over timers
        collideVoTimer = collideVoTimeout;
        nonCollideVoTimer = nonCollideVoTimeout;
        movementVoTimer = movementVoTimeout;

		// Needs a TouchController in the scene. The three handlers are added here and none are
		// removed in this class.
		TouchController touchController = FindObjectOfType<TouchController>();
		touchController.defaultTouchDownHandler += OnTouchBegin;
		touchController.defaultTouchMoveHandler += OnTouchMove;
		touchController.defaultTouchUpHandler += OnTouchEnd;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Each trick method plays its sound, then starts a named animator state through
    /// AnimationUtility, passing onComplete along.
    /// </summary>
    public void DoABarrelRollAnim(System.Action onComplete = null)
    {
        AudioManager.Play("sfx_ppaa_level_acrobat");
        AnimationUtility.PlayAnimationWithCallback(anim, "Roll", true, "Roll", "Base Layer", onComplete, this);
    }

    public void DoASpinAnim(System.Action onComplete = null)
    {
        AudioManager.Play("sfx_ppaa_level_acrobat");
        AnimationUtility.PlayAnimationWithCallback(anim, "Spin", true, "full_turn", "Base Layer", onComplete, this);
    }

    public void DoLoopTheLoopAnim(System.Action onComplete = null)
    {
        AudioManager.Play("sfx_ppaa_level_acrobat");
        AnimationUtility.PlayAnimationWithCallback(anim, "LoopTheLoop", true, "loopTheLoop", "Base Layer", onComplete, this);
    }

    public void DoBoostAnim(System.Action onComplete = null)
    {
        AudioManager.Play("sfx_ppaa_level_boost");
        AnimationUtility.PlayAnimationWithCallback(anim, "Boost", true, "boost", "Base Layer", onComplete, this);
    }

    public void DoAForwardRoll(System.Action onComplete = null)
    {
        AudioManager.Play("sfx_ppaa_level_acrobat");
        AnimationUtility.PlayAnimationWithCallback(anim, "Flip", true, "front_flip", "Base Layer", onComplete, this);
    }

    /// <summary>
    /// Calling this mid-boost restarts the full 2-second timer, which Update counts down in
    /// GlobalTime-scaled time.
    /// </summary>
    public void StartBoost()
    {
        isBoosting = true;
        boostTimer = boostTime;
    }

    public void StopBoost()
    {
        isBoosting = false;
        boostTimer = 0;
    }

    #endregion

    #region Private Methods

    void UpdateMovement()
    {
        //clamp the Vector2 representing our movement
        currentMovementPos.x = Mathf.Clamp(currentMovementPos.x, -xMovementMax, xMovementMax);
        // For example, a target of (30, -9) becomes (24, -7).
        currentMovementPos.y = Mathf.Clamp(currentMovementPos.y, -yMovementMax + groundClearance, yMovementMax + skyClearance);

        Vector3 newDogPos = transform.position;

        if (!isCutscene)
        {
            // The lerp factor is deltaTime × GlobalTime × 2, so at 60 fps and GlobalTime 1 the dog
            // closes about 3.3% of the X gap per frame. Y uses a larger fixed factor, so vertical
            // moves settle faster.
            newDogPos.x = Mathf.Lerp(newDogPos.x, currentMovementPos.x, Time.deltaTime * TimeControl.GlobalTime * movementSmoothing);
            newDogPos.y = Mathf.Lerp(newDogPos.y, currentMovementPos.y, Time.deltaTime * TimeControl.GlobalTime * 5.05263158f);
        }

        // Maps X to 0..1 for the animator: -24 gives 0, the centre gives 0.5 and 24 gives 1.
        anim.SetFloat("NormalisedPos", (newDogPos.x + xMovementMax) / (xMovementMax * 2));

        if (canMoveForward)
        {
            // A negative speed after a collision moves the dog backward along Z.
            newDogPos.z += Speed * Time.deltaTime * TimeControl.GlobalTime;
        }

        transform.position = newDogPos;

        // Banking compares this frame's position with previousPos, so previousPos must only be
        // updated after this call.
        UpdateBankMovement(newDogPos);

        previousPos = newDogPos;
    }

    void UpdateBankMovement(Vector3 newDogPos)
    {
        Vector2 diff = new Vector2(newDogPos.x - previousPos.x, newDogPos.y - previousPos.y);

        // Sideways moves of 0.1 units per frame or less add no push, though the spring below still
        // acts.
        if (Mathf.Abs(diff.x) > 0.1f)
        {
            currentBankVelocity += diff.x * bankAccleration;
        }

        // Spring step: the bank is pulled back toward 0 in proportion to how far it leans. Damping
        // by 0.95 per frame and the ±bankMaxVelocity clamp keep it from running away.
        currentBankVelocity += -currentBankValue * bankGravityValue * Time.deltaTime;
        currentBankVelocity *= bankDamening;
        currentBankVelocity = Mathf.Clamp(currentBankVelocity, -bankMaxVelocity, bankMaxVelocity);

        // Moving against the current lean counts as fighting it, and the velocity is then applied
        // twice over so the bank swings back quickly.
        bool fighting = (diff.x > 0 && currentBankValue < 0) || (diff.x < 0 && currentBankValue > 0);

        if (Mathf.Abs(diff.x) > 0.1f)
        {
            currentBankValue += (fighting ? currentBankVelocity * 2 : currentBankVelocity) * Time.deltaTime;
        }
        else
        {
            currentBankValue += currentBankVelocity * Time.deltaTime;
        }

        // Keeps the bank within -1..1 for the animator's RateOfChangeOfX.
        currentBankValue = Mathf.Clamp(currentBankValue, -1, 1);

        anim.SetFloat("RateOfChangeOfX", currentBankValue);
    }

    public void OnCollisionEnter(Collision collision)
    {
        // Every collision first freezes the target at the current position, cancelling any drag
        // still pending.
        currentMovementPos.x = transform.position.x;
        currentMovementPos.y = transform.position.y;

        foreach (ContactPoint contact in collision.contacts)
        {
            if (contact.thisCollider.tag.Equals("LeftWing"))
            {
                sparks[0].gameObject.SetActive(true);

                if (sparksSource.isPlaying == false)
                {
                    sparksSource.Play();
                }

                // A wing contact whose normal points back along -Z nudges the target one unit away
                // from that wing: +1 X for the left wing, -1 X for the right.
                if (contact.normal.z < 0)
                {
                    currentMovementPos.x ++;
                }
            }
            else if (contact.thisCollider.tag.Equals("RightWing"))
            {
                sparks[1].gameObject.SetActive(true);

                if (sparksSource.isPlaying == false)
                {
                    sparksSource.Play();
                }

                if (contact.normal.z < 0)
                {
                    currentMovementPos.x --;
                }
            }
            else if(contact.normal.z < 0)
            {
                // Any other contact with a backward-facing normal is a head-on hit. Only the first
                // one is handled, because the loop ends at the break.
                if(isBoosting)
                {
                    _speed = Mathf.Clamp(_speed, 0, maxSpeed);
                    StopBoost();
                }

                if(!GestureShapeEvent.gestureEventActive)
                {
                    anim.SetTrigger("Collide");
                }

                AudioManager.Play("sfx_ppaa_level_collide");
                // With speed at -8 and acceleration at 15 per second, forward motion resumes after
                // about 0.53 seconds at GlobalTime 1.
                _speed = -8;

                foreach (ContrailController contrail in contrails)
                {
                    if (contrail.HasTrail)
                        contrail.StopTrail();
                }

                break;
            }

        }

        //update voice over timers
        nonCollideVoTimer = nonCollideVoTimeout;
        // Any collision resets the no-collision timer. The collide line plays at most once per 3
        // seconds, because collideVoTimer counts down in Update.
        if (collideVoTimer < 0)
        {
            // The clip name is built from the current pup, lowercased, followed by
            // "_collide_group".
            AudioManager.Play(string.Format("{0}_collide_group", ApplicationModel.CurrentPup.ToString().ToLower()));
            collideVoTimer = collideVoTimeout;
        }
    }
    
    public void OnCollisionStay(Collision collisionInfo)
    {
        // Same wing handling as OnCollisionEnter, repeated every frame of contact, without the
        // sound start or head-on handling.
        currentMovementPos.x = transform.position.x;
        currentMovementPos.y = transform.position.y;

        foreach (ContactPoint contact in collisionInfo.contacts)
        {
            if (contact.thisCollider.tag.Equals("LeftWing"))
            {
                sparks[0].gameObject.SetActive(true);

                if(contact.normal.z < 0)
                {
                    currentMovementPos.x++;
                }
            }
            else if (contact.thisCollider.tag.Equals("RightWing"))
            {
                sparks[1].gameObject.SetActive(true);

                if (contact.normal.z < 0)
                {
                    currentMovementPos.x--;
                }
            }
        }
    }
    
    public void OnCollisionExit(Collision collisionInfo)
    {
        // Both spark effects are switched off on any exit, whichever wing was touching.
        sparks[0].gameObject.SetActive(false);
        sparks[1].gameObject.SetActive(false);

        if (sparksSource.isPlaying)
        {
            sparksSource.Stop();
        }
    }

    public void Update()
    {
        // With canMoveForward false, speed is left exactly as it is: no acceleration and no cap.
        if (canMoveForward)
        {
            if (isBoosting)
            {
                boostTimer -= Time.deltaTime * TimeControl.GlobalTime;
                if (boostTimer <= 0)
                {
                    boostTimer = 0;
                    isBoosting = false;
                }

                // The cap is applied before the increment, so speed can sit up to one frame's
                // increment above 50.
                if (_speed > maxSpeed + boostModifier)
                {
                    _speed = maxSpeed + boostModifier;
                }

                _speed += (acceleration * 4) * Time.deltaTime * TimeControl.GlobalTime;

                if (followCam.state == CameraState.Normal)
                {
                    followCam.state = CameraState.Boosting;
                }
            }
            else
            {
                _speed += acceleration * Time.deltaTime * TimeControl.GlobalTime;
                // Above 35, for example just after a boost, the net change is 15 - 30 = -15 per
                // second, and speed snaps to exactly 35 when it would pass below it.
                if (_speed > maxSpeed)
                {
                    _speed -= (acceleration * 2) * Time.deltaTime * TimeControl.GlobalTime;
                    if (_speed < maxSpeed)
                    {
                        _speed = maxSpeed;
                    }
                }

                if (followCam.state == CameraState.Boosting)
                {
                    followCam.state = CameraState.Normal;
                }
            }
        }

        UpdateMovement();

		//Contrails
		if(interactionAllowed)
		{
		    // Contrails start above 0.95 × 35 = 33.25 and stop at or below it, so they run only
		    // near or above normal top speed.
		    if(_speed > maxSpeed * 0.95f)
		    {
                foreach( ContrailController contrail in contrails )
                {
                    if(contrail.HasTrail == false)
                    {
                        contrail.StartTrail();
                    }
                }
            }
            else
            {
                foreach (ContrailController contrail in contrails)
                {
                    if(contrail.HasTrail)
                    {
                        contrail.StopTrail();
                    }
                }
            }
		}

        //voice over timer
        collideVoTimer -= Time.deltaTime;
        // The other voice timers run only while the player is in control and not boosting. None of
        // the timers is scaled by GlobalTime.
        if (!isCutscene && !isBoosting && interactionAllowed)
        {
            nonCollideVoTimer -= Time.deltaTime;
            // Feedback only plays while nothing is playing on the vox channel. Otherwise the timer
            // stays below zero and fires on the first free frame.
            if (nonCollideVoTimer < 0 && AudioManager.GetChannel("vox").IsPlaying == false)
            {
                AudioManager.Play("feedback_group");
                nonCollideVoTimer = nonCollideVoTimeout;
            }
            movementVoTimer -= Time.deltaTime;
            if (movementVoTimer < 0)
            {
                AudioManager.Play("movement_timeout", 3);
                movementVoTimer = movementVoTimeout;
            }
        }

    }

    public void MoveToPosition(Vector2 position)
    {
        StartCoroutine(MoveToPositionCoroutine(position));
    }

    /// <summary>
    /// Sets the target once, then polls each frame until the dog is within 0.1 units of it on both
    /// axes. The actual moving is done by UpdateMovement.
    /// </summary>
    IEnumerator MoveToPositionCoroutine(Vector2 targetPosition)
    {
        Vector2 currentPos = new Vector2(transform.position.x, transform.position.y);

        currentMovementPos = targetPosition;

        bool targetFound = false;

        while (!targetFound)
        {
            if (currentPos.x < (targetPosition.x + 0.1f) && currentPos.x > (targetPosition.x - 0.1f) && 
                currentPos.y < (targetPosition.y + 0.1f) && currentPos.y > (targetPosition.y - 0.1f))
            {
                targetFound = true;
            }
            else
            {
                currentPos.x = transform.position.x;
                currentPos.y = transform.position.y;
            }

            yield return null;
        }
    }

    /// <summary>
    /// In X the remaining drag shrinks to one unit in the same direction: a target at x=10 with the
    /// dog at x=2 becomes x=3.
    /// </summary>
    public void HaltXYMovement()
    {
        Vector2 newPos = currentMovementPos;

        if (newPos.x < transform.position.x)
        {
            newPos.x = transform.position.x - 1;
        }
        else if (newPos.x >= transform.position.x)
        {
            newPos.x = transform.position.x + 1;
        }

        if (newPos.y < transform.position.y)
        {
            newPos.y = transform.position.y + 1;
        }
        else if (newPos.y >= transform.position.y)
        {
            newPos.y = transform.position.y - 1;
        }
        newPos.x = Mathf.Clamp(newPos.x, -xMovementMax, xMovementMax);
        newPos.y = Mathf.Clamp(newPos.y, -yMovementMax, yMovementMax);

        currentMovementPos = newPos;
    }

    public virtual void OnTouchBegin(TouchData touch)
    {
        if (!interactionAllowed)
        {
            return;
        }

        lastTouchPos = touch.position;
    }
	
	public virtual void OnTouchMove(TouchData touch)
	{
        if (!interactionAllowed)
        {
            return;
        }

        // The drag is divided by screen height and scaled by 25, so dragging a fifth of the screen
        // height moves the target 5 units.
        Vector3 delta = (touch.position - lastTouchPos) / Screen.height;

		if (!lockXMovement)
		{
			currentMovementPos.x += delta.x * 25f;
		}

	    if (!lockYMovement)
	    {
            currentMovementPos.y += delta.y * 25f;
	    }

	    lastTouchPos = touch.position;

        //update the timeout
        movementVoTimer = movementVoTimeout;
	}

	public virtual void OnTouchEnd(TouchData touch)
	{
        if (!interactionAllowed)
        {
            return;
        }
	}

    #endregion
}
