/*
 * Keeps one scene-wide instance that loads a transition prefab by name from the "Transitions"
 * folder through Data.Load and, on each in or out request, instantiates a fresh copy and runs it
 * with the stored duration. SetNewTransition parks the requested type and duration in temporary
 * fields, and the SetTransition callback commits them only on a non-null object, so a failed load
 * keeps the previous prefab and duration. Start requests the fade transition with m_TimeToFade.
 */
using UnityEngine;

public class TransitionManager : MonoBehaviour
{
    [HideInInspector]
    public ApplicationConfig.TRANSITION m_CurTransition;		
	
	#region LIST_TYPE
	public GameObject m_PrefabCameraTransition;
	public float m_TimeToFade;
	#endregion
	
	
	private const string m_FolderTransition = "Transitions";
	private AbstractTransition m_CameraTransition;
    private float m_Duration;

	private static TransitionManager m_Instance = null;
	public static TransitionManager Instance
	{
		get {return m_Instance;}		
	}
	
	void Awake () 
	{
		// Duplicates destroy their whole GameObject. Their OnDestroy leaves Instance to the first
		// instance.
		if(TransitionManager.Instance==null)
		{			
			m_Instance = this;						
		}
		else
		{
			// Invalid instance copy from TransitionManager..
			Destroy(this.gameObject);
		}
	}
	
	// Use this for initialization
	void Start () 
	{	
		SetNewTransition(ApplicationConfig.TRANSITION.FadeTransition, m_TimeToFade);
	}
	
	void OnDestroy()
	{
		if(m_Instance == this)
			m_Instance = null;
        m_CameraTransition = null;
        m_PrefabCameraTransition = null;
	}
		
	/// <summary>
	/// Each call builds a new prefab copy and hands it m_Duration and the callback unchanged.
	/// </summary>
	public void StartTransitionIn(Callback i_OnTransitionDone)
	{
		AbstractTransition l_CameraTransition = GetCameraTransition();
		l_CameraTransition.TransitionIN(m_Duration, i_OnTransitionDone);
	}

	public void StartTransitionOut(Callback i_OnTransitionDone)
	{
		AbstractTransition l_CameraTransition = GetCameraTransition();
		l_CameraTransition.TransitionOUT(m_Duration, i_OnTransitionDone);
	}
    
    public AbstractTransition AddCameraTransition()
    {
        return (Instantiate(m_PrefabCameraTransition) as GameObject).GetComponent<AbstractTransition>();
    }
	
	/// <summary>
	/// A transition still held from an earlier call is stopped before the new copy replaces it, so
	/// only one is tracked at a time.
	/// </summary>
	AbstractTransition GetCameraTransition()
	{
		if (m_CameraTransition != null)
		{
			m_CameraTransition.StopTransition();
            m_CameraTransition = null;
		}
		m_CameraTransition = AddCameraTransition();
		
		return m_CameraTransition;

	}

    /// <summary>
    /// m_CurTransition and m_Duration stay unchanged until the loaded prefab arrives.
    /// </summary>
    public void SetNewTransition(ApplicationConfig.TRANSITION a_NewTransition, float a_NewDuration)
    {
        m_CurTransitionTemp = a_NewTransition;
        m_DurationTemp = a_NewDuration;
        Data.Load(m_FolderTransition, a_NewTransition.ToString(), typeof(GameObject), SetTransition, string.Empty, false);
    }
    private void SetTransition(string i_NameObject, Object i_Object)
    {
        if (i_Object != null)
        {
            m_PrefabCameraTransition = (GameObject)i_Object;
            m_CurTransition = m_CurTransitionTemp;
            m_Duration = m_DurationTemp;
        }
    }
    private float m_DurationTemp;
    private ApplicationConfig.TRANSITION m_CurTransitionTemp;
}
