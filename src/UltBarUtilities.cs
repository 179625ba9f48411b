/*
 * Switches the ult bar's looping glow and rotator on when the broadcast power reaches 1 and off
 * below it, listening for OnUpdatedPower between Awake and OnDestroy.
 */
using UnityEngine;

/// <summary>
/// Updates the ult bar FX.
/// </summary>
public class UltBarUtilities : MonoBehaviour {
	
	// references
	public Animation m_LoopGlow;
	public Animation m_LoopRotator;

	//---------------------------------------------------------------------------------------------------
	// unity events
	//---------------------------------------------------------------------------------------------------
	
	// Use this for initialization
	public void Awake()
	{
		Messenger.AddListener<float>("OnUpdatedPower", UpdateUltBar);
	}
	
	public void OnDestroy()
	{
		Messenger.RemoveListener<float>("OnUpdatedPower", UpdateUltBar);
	}
	
	//---------------------------------------------------------------------------------------------------
	// methods
	//---------------------------------------------------------------------------------------------------
	
	public void UpdateUltBar( float i_Progress )
	{
		// No state flag is kept, so every update at or above 1 starts both loops and the fxUltBar
		// clip again.
		if(i_Progress >= 1f){
			m_LoopGlow.renderer.enabled = true;
			m_LoopRotator.gameObject.SetActive(true);
			m_LoopGlow.Play();
			m_LoopRotator.Play();
			gameObject.animation.Play("fxUltBar");
		} else {
			m_LoopGlow.Stop();
			m_LoopGlow.renderer.enabled = false;
			m_LoopRotator.Stop();
			m_LoopRotator.gameObject.SetActive(false);
		}
	}
}
