/*
 * Sets the attached ParticleSystem's playback speed to the clamped global time; with
 * affectChildren set, Awake first adds a controller to each direct child that lacks one.
 */
using UnityEngine;

/// <summary>
/// This class controls the time scalar applied to a ParticleSystem.
/// </summary>
public class ParticleSystemTimeController : AbstractTimeController
{

    public bool affectChildren = false;
    protected ParticleSystem pSystem;

    public override void Awake()
    {
        pSystem = GetComponent<ParticleSystem>();

        if (affectChildren)
        {
            // Get transforms children
            foreach (Transform child in transform)
            {
                if (child.gameObject.GetComponent<ParticleSystemTimeController>() == false)
                {
                    // Added controllers keep affectChildren false, so only one level of children
                    // is covered.
                    child.gameObject.AddComponent<ParticleSystemTimeController>();
                }
            }
        }

        base.Awake();
    }

    public override bool UpdateComponentTime(float time)
    {
        if (pSystem != null)
        {
            // Apply time
            pSystem.playbackSpeed = time;
            return true;
        }

        // Returning false makes the base class unsubscribe.
        return false;
    }
}
