using UnityEngine;

/// <summary>
/// The fade of the Transitions prefabs (FadeTransition, FadeWhiteTransition; the colour is their
/// art). TransitionIN takes m_Alpha up to 1 (screen covered), TransitionOUT down to 0, over the
/// duration in unscaled time, then calls back. TransitionManager makes a fresh instance for each
/// transition and stops the previous one.
/// </summary>
public class AbstractTransition : MonoBehaviour
{
	[HideInInspector]
	public float m_Alpha;

	float m_Target;
	float m_Duration;
	float m_Time;
	Callback m_OnDone;

	public void TransitionIN(float i_Duration, Callback i_OnDone)
	{
		StartFade(1f, i_Duration, i_OnDone);
	}

	public void TransitionOUT(float i_Duration, Callback i_OnDone)
	{
		StartFade(0f, i_Duration, i_OnDone);
	}

	public void StopTransition()
	{
		// Disabled at once, so a stopped fade never calls back, not even later in this frame.
		enabled = false;
		Destroy(gameObject);
	}

	void StartFade(float i_Target, float i_Duration, Callback i_OnDone)
	{
		m_Alpha = 1f - i_Target;
		m_Target = i_Target;
		m_Duration = i_Duration;
		m_Time = 0f;
		m_OnDone = i_OnDone;
	}

	void Update()
	{
		if (m_OnDone == null)
		{
			return;
		}
		m_Time += Time.unscaledDeltaTime;
		m_Alpha = Mathf.Lerp(1f - m_Target, m_Target, m_Time / m_Duration);
		if (m_Time >= m_Duration)
		{
			Callback l_OnDone = m_OnDone;
			m_OnDone = null;
			l_OnDone();
		}
	}
}
