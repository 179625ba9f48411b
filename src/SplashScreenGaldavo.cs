/*
 * Before the base skip, sets a plain fade, initialises ProfileManager and selects the "Guess"
 * profile; the mSkipped check keeps this from running more than once.
 */
using UnityEngine;

public class SplashScreenGaldavo : SplashScreen
{
	protected override void Skip ()
	{
		if(mSkipped)
		{
			return;
		}
		
		TransitionManager.Instance.SetNewTransition(ApplicationConfig.TRANSITION.FadeTransition,
		                                            mTimeToFade);
		
		ProfileManager.Instance.InitProfileManager();
		ProfileManager.Instance.SelectProfile("Guess");
		
		base.Skip ();
	}
}
