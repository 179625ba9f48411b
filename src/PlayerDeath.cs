/*
 * Death state that slows the player to a stop over mDecelerationTime seconds and plays the death
 * sound. On exit it shows the reward popup and adds the run's coins to the user's total.
 */
using UnityEngine;

public class PlayerDeath : TimedState
{
    public float mDecelerationTime;
    private float mDecelerationSpeed;

    public override void Enter()
    {
        // To stop in mDecelerationTime secs
        if (mDecelerationTime == 0)
        {
            // A time of zero gives an infinite rate, so in the first frame that has time, Max sets
            // the speed straight to 0.
            mDecelerationSpeed = Mathf.Infinity;
        }
        else
        {
            // Linear slowdown: speed 10 with a time of 2 gives a rate of 5 per second, which
            // reaches 0 after 2 s.
            mDecelerationSpeed = PlayerCharacter.Instance.mFollowSplineScript.mMoveSpeed / mDecelerationTime;
        }

        FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.stng_dr_death);
        
        base.Enter();
    }

    void Update()
    {
        if (PlayerCharacter.Instance != null)
        {
            PlayerCharacter.Instance.mFollowSplineScript.MoveSpeed = Mathf.Max(0, PlayerCharacter.Instance.mFollowSplineScript.MoveSpeed - mDecelerationSpeed * Time.deltaTime);
        }
    }

    public override void Exit()
    {
		RewardPopup.m_BetweenLevel = false;
		
        PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.RewardPopup);
        CurrentUserManager.Instance.AddOrSubtractCoins(PlayerCharacter.Instance.CoinEarned);

        base.Exit();
    }
}
