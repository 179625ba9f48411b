using UnityEngine;

/// <summary>
/// Singleton that receives achievement events. No achievement list ships with the game, so an
/// event is only logged.
/// </summary>
public class AchievementManager : MonoBehaviour
{
	static AchievementManager m_Instance;
	public static AchievementManager Instance { get { return m_Instance; } }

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

	public void Notify(AchievementConfig.TYPE i_Type, AchievementConfig.GROUP i_Group, QuantityBasedStruct i_Struct)
	{
		Debug.Log("Achievement event " + i_Type + " " + i_Group + ": " + i_Struct.m_SpecifiedItem + " x" + i_Struct.m_SpecifiedQuantity + " (level " + i_Struct.m_SpecifiedLevel + ")");
	}
}
