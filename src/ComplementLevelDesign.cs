using UnityEngine;

/// <summary>
/// Singleton holding level-design timings.
/// </summary>
public class ComplementLevelDesign : MonoBehaviour
{
	static ComplementLevelDesign m_Instance;
	public static ComplementLevelDesign Instance { get { return m_Instance; } }

	// Seconds before a tap may close the between-level reward popup, and before it closes alone.
	public float m_RewardPopup_TimeBeforeSkip = 1f;
	public float m_RewardPopup_TimeShow = 3f;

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
}
