using UnityEngine;

/// <summary>
/// HUD part of the ultimate attack. An event in m_AnimUltimate's clip calls HUDFXUltimateEvent.Play,
/// which sets off LevelManager.FXUltimateExplodeEvent.
/// </summary>
public class HUDUltimateAttack : MonoBehaviour
{
	public Animation m_AnimUltimate;

	/// <summary>
	/// Only a full power bar fires the ultimate, and firing empties it.
	/// </summary>
	public void UseUltimateAttack()
	{
		if (!PlayerCharacter.Instance.IsPowerFull)
		{
			return;
		}

		PlayerCharacter.Instance.Power = 0f;
		m_AnimUltimate.Play();
	}
}
