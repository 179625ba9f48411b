using UnityEngine;

/// <summary>
/// Singleton that knows which game state's data is launched (sound banks are handled apart).
/// </summary>
public class LoaderManager : MonoBehaviour
{
	static LoaderManager m_Instance;
	public static LoaderManager Instance { get { return m_Instance; } }

	// The launched game state, Count while none is.
	[HideInInspector]
	public ApplicationConfig.GAMESTATE m_State = ApplicationConfig.GAMESTATE.Count;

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

	public void Launch(ApplicationConfig.GAMESTATE i_State)
	{
		m_State = i_State;
	}

	public void Clear()
	{
		m_State = ApplicationConfig.GAMESTATE.Count;
	}
}
