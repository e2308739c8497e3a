using UnityEngine;

/// <summary>
/// This is the master class for all time controller components.
/// </summary>
public abstract class AbstractTimeController : MonoBehaviour {

    /// <summary>
    /// These bounds clamp the global time before it reaches the component. A minTime above 0 keeps
    /// this component moving while global time is stopped.
    /// </summary>
    public float minTime = 0;
    public float maxTime = float.MaxValue;

	// Use this for initialization
	public virtual void Awake ()
    {
        // Update when we get instantiated.
        // This keeps particle systems that are in a starting state (such as paused)
        // stay in the time control, within this component's bounds.
        UpdateComponentTime(Mathf.Clamp(TimeControl.GlobalTime, minTime, maxTime));


        // Subcribe to the time control event
	    TimeControl.Instance.GlobalTimeChangedEvent += new System.Action(OnGlobalTimeChanged);
	}

    public virtual void OnDestroy()
    {
        TimeControl.Instance.GlobalTimeChangedEvent -= new System.Action(OnGlobalTimeChanged);
    }

    /// <summary>
    /// This is called only when TimeControl detects a change. The starting value is applied once in
    /// Awake.
    /// </summary>
    protected virtual void OnGlobalTimeChanged()
    {
        // Halting logic on time min time.
        float updateTime = Mathf.Clamp(TimeControl.GlobalTime, minTime, maxTime);
        
        // Try update - unsubscribe if cannot get a reference
        if (!UpdateComponentTime(updateTime))
        {
            Debug.LogWarning("The TimeController attached to " + gameObject.name + " could not update the it's component! Removing subscription to GlobalTimeChangedEvent.");
            // A component that cannot be updated stops listening, so it warns only once.
            TimeControl.Instance.GlobalTimeChangedEvent -= OnGlobalTimeChanged;
        }
    }

    public abstract bool UpdateComponentTime(float time);
}
