/*
 * Timed state that writes a random animation index to an animator float when it is entered.
 */
using UnityEngine;
using System;

public class RandomAnimState : TimedState
{
    public Animator mAnimator;

    public int mAnimCount;
    public string mVarName = string.Empty;

    public override void Enter()
    {
        //Select Random animation
        base.Enter();
        if (mAnimator != null && mVarName != string.Empty)
        {
            // The int form of Range leaves out its upper bound, so an mAnimCount of 3 picks 1, 2
            // or 3.
            mAnimator.SetFloat(mVarName, float.Parse(UnityEngine.Random.Range(1, 1 + mAnimCount).ToString()));
        }
    }
}
