/*
 * Sets the attached Animator's speed to the clamped global time; Awake fetches the Animator first
 * so that the base class's first update finds it.
 */
using UnityEngine;

public class AnimatorTimeController : AbstractTimeController
{

    protected Animator anim;

    public override void Awake()
    {
        anim = GetComponent<Animator>();
        base.Awake();
    }

    public override bool UpdateComponentTime(float time)
    {
        if (anim != null)
        {
            anim.speed = time;
            return true;
        }

        return false;
    }
}
