using UnityEngine;

public class HUDIconAnim : MonoBehaviour 
{
	#region ATTRIBUTES
	/// <summary>
	/// Anim
	/// </summary>
	public Animation m_Anim_Hurt = null;

	public Animation m_Anim_Health = null;

	/// <summary>
	/// Anim Hurt name
	/// </summary>
	private string m_NameAnimHurt = "fxIconHit";
	private string m_NameAnim100 = "fxLowHealth_100";
	private string m_NameAnim40 = "fxLowHealth_40";
	private string m_NameAnim20 = "fxLowHealth_20";

	/// <summary>
	/// Current anim Health name.
	/// </summary>
	private string m_CurrentAnimName = string.Empty;
	#endregion

	#region OVERRIDE

	private void Start()
	{
		// The empty name makes the first HealthPlayer call always start a clip.
		m_CurrentAnimName = string.Empty;
		// Damage and regeneration share the same handler and bands.
		PlayerCharacter.HealthChanged += HealthPlayer;
		PlayerCharacter.HealthReg += HealthPlayer;
		// The argument is the fraction of base health, for example 30 of 100 gives 0.3.
		HealthPlayer(CurrentUserManager.Instance.CurrentHero.CurrentStat.Hp / CurrentUserManager.Instance.CurrentHero.BaseStat.Hp);
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	private void OnDestroy()
	{
		PlayerCharacter.HealthChanged -= HealthPlayer;
		PlayerCharacter.HealthReg -= HealthPlayer;
		m_Anim_Hurt = null;
		m_Anim_Health = null;
	}
	#endregion
	
	#region PUBLIC METHODS
	/// <summary>
	/// Healths the player.
	/// </summary>
	/// <param name="_health">Health.</param>
	public void HealthPlayer(float _health)
	{
		// Above 0.4 plays the 100 clip, above 0.2 up to 0.4 plays the 40 clip, and 0.2 or less,
		// including zero, plays the 20 clip. Exactly 0.4 plays the 40 clip.
		if(_health > 0.4f)
		{
			PlayAnimHealth(m_NameAnim100);
		}
		else if(_health > 0.2f)
		{
			PlayAnimHealth(m_NameAnim40);
		}
		else
		{
			PlayAnimHealth(m_NameAnim20);
		}
	}

	/// <summary>
	/// Plays the anim health.
	/// </summary>
	/// <param name="_anim">Anim.</param>
	private void PlayAnimHealth(string _anim)
	{
		// The clip restarts only when the band changes, not on every health event.
		if(_anim != m_CurrentAnimName)
		{
			m_CurrentAnimName = _anim;
			m_Anim_Health.Stop();
			m_Anim_Health.Play(m_CurrentAnimName);
		}
	}

	public void HitPlayer()
	{
		// Stopping first rewinds the hit clip, so rapid hits replay it from the start.
		m_Anim_Hurt.Stop();
		m_Anim_Hurt.Play(m_NameAnimHurt);
	}
	#endregion
}
