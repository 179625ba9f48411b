using UnityEngine;

/// <summary>
/// Singleton of a running level; null outside gameplay.
/// </summary>
public class LevelManager : MonoBehaviour
{
	static LevelManager m_Instance;
	public static LevelManager Instance { get { return m_Instance; } }

	// Raised with the distance run, in km, each time PlayerDistTraveled changes.
	public static event Callback<float> DistanceRun;

	// Called by HUDFXUltimateEvent when the ultimate blast goes off.
	public static Callback FXUltimateExplodeEvent;

	private float m_PlayerDistTraveled;
	private int m_CurrentLevelDisplay;

	// Distance run at this level, in world units.
	public float PlayerDistTraveled
	{
		get { return m_PlayerDistTraveled; }
		set
		{
			m_PlayerDistTraveled = value;
			if (DistanceRun != null)
			{
				DistanceRun(m_PlayerDistTraveled / 1000f);
			}
		}
	}

	// The distance run in km, as shown and recorded at the end of a run.
	public float PlayerDistTraveledToDisplay
	{
		get { return m_PlayerDistTraveled / 1000f; }
	}

	// 0-based.
	public int CurrentLevelDisplay
	{
		get { return m_CurrentLevelDisplay; }
	}

	void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this;
		}
	}

	// A run starts with its goals shown.
	void Start()
	{
		PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.StartPopup);
	}

	void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	/// <summary>
	/// Starts a new run at the 0-based i_Level, which the user's progress records as reached.
	/// </summary>
	public void Restart(int i_Level)
	{
		m_CurrentLevelDisplay = i_Level;
		CurrentUserManager.Instance.ReachLevel(i_Level);
		PlayerDistTraveled = 0f;
		PlayerCharacter.Instance.Restart();
	}
}
