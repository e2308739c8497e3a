using System;
using UnityEngine;

public class TimeControl : MonoBehaviour
{

    /// <summary>
    /// This can be edited at runtime. Listeners are told on the next Update after it changes.
    /// </summary>
    public float globalTime = 1.0f;

    protected const float MIN_GLOBAL_TIME_BEFORE_ZERO = 0.001f;

    protected static TimeControl _instance;
    public event Action GlobalTimeChangedEvent  = delegate {};

    protected float previousGlobalTime;
    

    // Singleton accessor
    public static TimeControl Instance
    {
        get
        {
            // Lazy lookup. An instance already in the scene is used first. Otherwise a new one is
            // created, and its Awake sets _instance before AddComponent returns.
            if(_instance != null)
            {
                return _instance;
            }
            else
            {
                // Look around for an existing instance.
                _instance = GameObject.FindObjectOfType<TimeControl>();

                // Still null!  We need to make one.
                if(_instance == null)
                {
                    var container = new GameObject("TimeControl");
                    container.AddComponent<TimeControl>();
                }
                
                return _instance;
            }
        }
    }

    /// <summary>
    /// Public interface for GlobalTime.
    /// </summary>
    public static float GlobalTime
    {
        get
        {
            return Instance.globalTime;
        }

        set
        {
            Instance.globalTime = value;
        }
    }

    public void Awake()
    {
        // Set if we don't have one
        if(_instance == null)
        {
            _instance = this;
        }

        previousGlobalTime = globalTime;
    }

    public void OnDestroy()
    {
        // Clear global ref
        if(Application.isPlaying && !Application.isEditor)
        {
            // The reference is cleared only in player builds and kept while running in the editor.
            _instance = null;
        }
    }

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	public void Update() {
        if(globalTime != previousGlobalTime)
        {
            // Values below 0.001 snap to 0 so listeners see a full stop rather than a tiny crawl.
            if (globalTime < MIN_GLOBAL_TIME_BEFORE_ZERO)
                globalTime = 0;

            globalTime = Mathf.Clamp(globalTime, 0, float.MaxValue);

            // The event fires before previousGlobalTime is updated. If a handler changes
            // globalTime, that change is reported on the following frame.
            GlobalTimeChangedEvent();

            previousGlobalTime = globalTime;
        }

    }
}
