/*
 * Drives the charge-up effects from the power value broadcast as OnUpdatedPower, listening between
 * Awake and OnDestroy. Each update scales m_PowerSize by the progress and, below 1, sets particle
 * emission from it. m_ChargeDone records which side of full charge the effects were last set for,
 * so the full-charge branch and the reset branch each run once per crossing. Update keeps the
 * object facing the camera.
 */
using UnityEngine;

/// <summary>
/// Updates the charge up FX.
/// </summary>
public class ChargeUpUtilities : MonoBehaviour {

	// references
	public GameObject m_PowerSize;
	public GameObject m_ChargeGlow;
	public GameObject m_Flares;
	public GameObject m_FullCharge;
	public ParticleEmitter m_ChargeOrb;
	public ParticleEmitter m_ChargeTips;
	
	/// <summary>
	/// Starts true, so the first update below 1 runs the reset branch and sets the dim glow and
	/// small particles.
	/// </summary>
	private bool m_ChargeDone = true;
	
	//---------------------------------------------------------------------------------------------------
	// unity events
	//---------------------------------------------------------------------------------------------------
	
	// Use this for initialization
	public void Awake()
	{
		Messenger.AddListener<float>("OnUpdatedPower", UpdateChargeUp);
	}
	
	public void OnDestroy()
	{
		Messenger.RemoveListener<float>("OnUpdatedPower", UpdateChargeUp);
	}

	
	//---------------------------------------------------------------------------------------------------
	// events
	//---------------------------------------------------------------------------------------------------
	
	// Update is called once per frame
	public void Update () {
		
		// make objs face the camera
		Vector3 lEuler = Camera.main.transform.rotation.eulerAngles;
		// Takes the camera's x and y angles but keeps this object's own z roll, so it faces the
		// camera without losing its roll.
		lEuler.z = transform.rotation.eulerAngles.z;
		transform.rotation = Quaternion.Euler(lEuler);
		
	}
	
	
	//---------------------------------------------------------------------------------------------------
	// methods
	//---------------------------------------------------------------------------------------------------
	
	public void UpdateChargeUp( float i_Progress )
	{
		// Uniform scale equals the progress: 0.5 halves the size, and values above 1 enlarge it.
		m_PowerSize.transform.localScale = new Vector3( i_Progress, i_Progress, i_Progress);
		
		if( i_Progress >= 1)
		{		
			if(!m_ChargeDone)
			{				
				// update glow
				m_ChargeGlow.renderer.material.SetColor("_MainColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
				m_Flares.SetActive(true);
				m_Flares.animation.Play();
				
				// start charge pixies
				m_ChargeTips.minSize = 0.2f;
				m_ChargeTips.maxSize = 0.5f;
				m_ChargeOrb.minSize = 1f;
				m_ChargeOrb.maxSize = 2.5f;
				m_ChargeTips.minEmission = 250f;
				m_ChargeTips.maxEmission = 250f;
				m_ChargeOrb.minEmission = 50;
				m_ChargeOrb.maxEmission = 50;
			
				// play one-off FX
				m_FullCharge.SetActive(true);
				// Hides the one-off full-charge effect once its animation clip has had time to
				// play.
				Invoke("OnChargeDone", m_FullCharge.animation.clip.length);
				
				// update state
				m_ChargeDone = true;
			}
		} 
		else 
		{
			
			if(m_ChargeDone)
			{
				// update glow
				m_ChargeGlow.renderer.material.SetColor("_MainColor", new Color(0.2f, 0.2f, 0.2f, 0.5f));
				m_Flares.animation.Stop();
				m_Flares.SetActive(false);
					
				// stop charge pixies
				m_ChargeTips.minSize = 0.2f;
				m_ChargeTips.maxSize = 0.3f;
				m_ChargeOrb.minSize = 0.2f;
				m_ChargeOrb.maxSize = 0.5f;
				
				// update state
				m_ChargeDone = false;
			}
			
			// update pixie emission
			m_ChargeTips.minEmission = i_Progress*120f;
			m_ChargeTips.maxEmission = i_Progress*120f;
			m_ChargeOrb.minEmission = i_Progress*120f;
			m_ChargeOrb.maxEmission = i_Progress*120f;
		}
	}
	
	// event handler
	void OnChargeDone()
	{
		m_FullCharge.SetActive(false);
	}
}
