using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that moves play from level to level.
/// </summary>
public class ProgressionManager : MonoBehaviour
{
	static ProgressionManager m_Instance;
	public static ProgressionManager Instance { get { return m_Instance; } }

	// One entry a level.
	public List<int> m_LevelProgression = new List<int>();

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

	public void Retry()
	{
		LevelManager.Instance.Restart(LevelManager.Instance.CurrentLevelDisplay);
	}

	// i_Level is 0-based.
	public void Goto(int i_Level)
	{
		LevelManager.Instance.Restart(i_Level);
	}
}
