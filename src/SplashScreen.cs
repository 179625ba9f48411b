using UnityEngine;

/// <summary>
/// Splash shown for m_SplashTime seconds or until a tap. Skip then loads m_NextScreen; the
/// subclasses pick the fade (mTimeToFade long) before calling base.Skip.
/// </summary>
public class SplashScreen : BaseScreen
{
	public float m_SplashTime;
	public ApplicationConfig.SCREEN m_NextScreen;
	public float mTimeToFade;

	protected bool mSkipped;

	protected override void Update()
	{
		base.Update();
		m_SplashTime -= Time.deltaTime;
		if (!mSkipped && (m_SplashTime <= 0f || Input.GetMouseButtonDown(0)))
		{
			Skip();
		}
	}

	protected virtual void Skip()
	{
		mSkipped = true;
		ApplicationManager.Instance.LoadScreen(m_NextScreen);
	}
}
