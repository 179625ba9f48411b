/*
 * Before the base skip, sets a white fade transition lasting mTimeToFade; the mSkipped check makes
 * repeated calls do nothing.
 */
using UnityEngine;

public class SplashScreenClient : SplashScreen
{
	protected override void Skip ()
	{
		if(mSkipped)
		{
			return;
		}
		
		TransitionManager.Instance.SetNewTransition(ApplicationConfig.TRANSITION.FadeWhiteTransition,
		                                            mTimeToFade);
		base.Skip ();
	}
}
