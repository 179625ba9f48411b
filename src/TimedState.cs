/*
 * State with a duration of 1.5 s by default, or its clip's length when a clip is set, which timed
 * transitions compare against.
 */
using UnityEngine;

public class TimedState : State
{
    public AnimationClip mAnimClip;
    public float mDuration = 1.5f;

    protected override void Start()
    {
        base.Start();

        if (mAnimClip != null)
        {
            mDuration = mAnimClip.length;
        }
    }
}
