using UnityEngine;

/// <summary>
/// Singleton of the gameplay HUD.
/// </summary>
public class HUDManager : MonoBehaviour
{
	static HUDManager m_Instance;
	public static HUDManager Instance { get { return m_Instance; } }

	public HUDIconAnim m_HUDIconAnim;

	void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this;
		}
	}

	void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	/// <summary>
	/// Plays the hit clip of the player's icon.
	/// </summary>
	public void HitPlayer()
	{
		m_HUDIconAnim.HitPlayer();
	}
}
