/*
 * Animates a number shown in a SpriteText from a start value to an end value over a set time, with
 * a sound effect. SetText stores the settings and starts the IncrementText coroutine, stopping one
 * already running. The coroutine redraws the text each frame, then writes the exact end value,
 * runs the callback and clears state through ResetValue.
 */
using UnityEngine;
using System.Collections;

public class TextIncrementation : MonoBehaviour {

	public SpriteText m_CurrentSpriteText;
		
	float m_ValueStart;
	float m_ValueEnd;
	float m_TimeToLerpValue;
	/// <summary>
	/// Run once the final value has been written; ResetValue clears it afterwards.
	/// </summary>
	Callback m_CallbackEndtween;
	/// <summary>
	/// Set when IncrementText begins and cleared only by ResetValue, so SetText and OnDestroy can
	/// tell that a count may be running.
	/// </summary>
	bool m_CoroutineStart = false;
	/// <summary>
	/// When empty, the bare number is shown; otherwise this is a format in which "{0}" is replaced
	/// by the number.
	/// </summary>
	string m_PostText = string.Empty;
	/// <summary>
	/// True plays one sound for the whole count and stops it at the end; false plays the sound
	/// again each time the shown text changes.
	/// </summary>
	bool m_SoundLoop = true;
	bool m_Int = true;
	FabricManagerExt.SoundEvent m_SoundToPlay = FabricManagerExt.SoundEvent.ui_wcisc_coin_in;

	void Start () {
	
	}

	void OnDestroy() {
		StopCoroutine("IncrementText");
		// A count cut short never reaches its own StopSFX.
		if( m_CoroutineStart && m_SoundLoop && FabricManagerExt.Instance != null ) {
			FabricManagerExt.Instance.StopSFX_2D(m_SoundToPlay);
		}
		m_CurrentSpriteText = null;
	    m_CallbackEndtween = null;
	}

	public void SetText( float i_ValueStart, float i_ValueEnd, float i_TimeToLerp, Callback i_CallbackEnd, string i_PostText = "" ,FabricManagerExt.SoundEvent i_SoundToPlay = FabricManagerExt.SoundEvent.ui_wcisc_coin_in , bool i_SoundLoop=true , bool i_Int = true) {
		
		m_ValueStart = i_ValueStart;
		m_ValueEnd = i_ValueEnd;
		m_TimeToLerpValue = i_TimeToLerp;
		m_CallbackEndtween = i_CallbackEnd;
		m_SoundToPlay =  i_SoundToPlay;
		m_SoundLoop = i_SoundLoop;
		m_Int = i_Int;
		m_PostText = i_PostText;
		
		// A new call replaces a running count instead of running beside it.
		if( m_CoroutineStart ) {
			StopCoroutine("IncrementText");
		}
		
		StartCoroutine("IncrementText");
	}
	
	void ResetValue() {
		
		m_ValueStart = 0;
		m_ValueEnd = 0;
		m_TimeToLerpValue = 0;
		m_CoroutineStart = false;
		m_CallbackEndtween = null;
	}
	
	IEnumerator IncrementText() {
		
		m_CoroutineStart = true;
		
		// An end value of zero or below, or no change, skips the animation and goes straight to
		// the final text.
		if( m_ValueEnd > 0 && m_ValueStart != m_ValueEnd ) {
			if( m_SoundLoop ) {
				yield return 0;
				FabricManagerExt.Instance.PlaySFX_2D(m_SoundToPlay);
			}

			// Real time is used, so the pace does not depend on Time.timeScale. A duration of zero
			// or less skips the loop.
			float timeStart = Time.realtimeSinceStartup;
			float timeProgress = timeStart;
			while( timeProgress - timeStart < m_TimeToLerpValue ) {

				int valueLerp_Int = 0;
				float valueLerp_float = 0;

				if( m_Int ) {
					// The first pass has zero elapsed time, so it shows the start value. For
					// example, counting 0 to 100 over 2 s gives a fraction of 0.25 after 0.5 s,
					// which shows 25. The cast truncates, so 24.9 shows 24.
					valueLerp_Int = (int)Mathf.Lerp(m_ValueStart,m_ValueEnd,(timeProgress-timeStart)/m_TimeToLerpValue);
				}
				else {
					valueLerp_float = Mathf.Lerp(m_ValueStart,m_ValueEnd,(timeProgress-timeStart)/m_TimeToLerpValue);
				}

				string textBefore = m_CurrentSpriteText.Text;
					if(string.IsNullOrEmpty(m_PostText)) {
						if( m_Int )						
							m_CurrentSpriteText.Text = valueLerp_Int + m_PostText;
						else
							m_CurrentSpriteText.Text = valueLerp_float.ToString("0.0") + m_PostText;
					}
					else {
						if( m_Int )		
							m_CurrentSpriteText.Text = m_PostText.Replace("{0}",valueLerp_Int.ToString());
						else
							m_CurrentSpriteText.Text = m_PostText.Replace("{0}",valueLerp_float.ToString("0.0"));
						}

					if( m_CurrentSpriteText.Text != textBefore && !m_SoundLoop) {
						FabricManagerExt.Instance.PlaySFX_2D(m_SoundToPlay);
						textBefore = m_CurrentSpriteText.Text;
					}

				timeProgress = Time.realtimeSinceStartup;
				yield return 0;
			}
		}

		// This runs even when the animation was skipped.
		if( m_SoundLoop ) {
			FabricManagerExt.Instance.StopSFX_2D(m_SoundToPlay);
		}
		
		if(string.IsNullOrEmpty(m_PostText)) {
			// The exact end value is written here because the loop stops before the fraction
			// reaches 1.
			m_CurrentSpriteText.Text = m_ValueEnd + m_PostText;
		} else {
			m_CurrentSpriteText.Text = m_PostText.Replace("{0}",m_Int ? m_ValueEnd.ToString() : m_ValueEnd.ToString("0.0"));
		}

		if( m_CallbackEndtween != null ) {
			m_CallbackEndtween();
		}

		ResetValue();


	}
}
