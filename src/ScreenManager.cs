using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton list of the screens to keep preloaded, counted by how many live screens name them
/// as neighbours: a screen leaves the list when the last of them unregisters it.
/// </summary>
public class ScreenManager : MonoBehaviour
{
	static ScreenManager m_Instance;
	public static ScreenManager Instance { get { return m_Instance; } }

	Dictionary<ApplicationConfig.SCREEN, int> m_ScreensToLoad = new Dictionary<ApplicationConfig.SCREEN, int>();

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

	public void RegisterScreensToLoad(List<ApplicationConfig.SCREEN> i_Screens)
	{
		foreach (ApplicationConfig.SCREEN l_Screen in i_Screens)
		{
			int l_Count;
			m_ScreensToLoad.TryGetValue(l_Screen, out l_Count);
			m_ScreensToLoad[l_Screen] = l_Count + 1;
		}
	}

	public void UnregisterScreensToLoad(List<ApplicationConfig.SCREEN> i_Screens)
	{
		foreach (ApplicationConfig.SCREEN l_Screen in i_Screens)
		{
			int l_Count;
			m_ScreensToLoad.TryGetValue(l_Screen, out l_Count);
			if (l_Count > 1)
			{
				m_ScreensToLoad[l_Screen] = l_Count - 1;
			}
			else
			{
				m_ScreensToLoad.Remove(l_Screen);
			}
		}
	}
}
