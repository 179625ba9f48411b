/*
 * Drives a mission notification through intro, idle and out states. During intro, m_Position rises
 * by 0.01 each update until it reaches m_TopLimit; during out, it falls by m_Progression each
 * update until it reaches m_BottomLimit. SetInfosNotification replaces these defaults with values
 * from a MessageDisplay and fills in the description and coin reward text. When the out phase
 * ends, the notification reports to NotificationManager that it has finished. If no LevelManager
 * instance exists, it then asks MissionManager to check the three active slots, and finally it
 * destroys itself.
 */
using UnityEngine;

public class MissionNotification : AbstractNotification
{
    public GameObject[] m_RendererContainers = null;

    [HideInInspector]
    public StyleSheet Background;

    public SpriteText m_Reward;

    private float m_Progression = 0.01f;
    private float m_TopLimit = 0.005f;
    private float m_BottomLimit = -0.1f;

    private float m_Position = -0.1f;

    protected override void StateIntroUpdate()
    {
        // With the defaults, -0.1 rises by 0.01 per update and first reaches the 0.005 top limit
        // on the 11th update.
        m_Position += 0.01f;

        if (m_Position >= m_TopLimit)
        {
            m_ScreenStateMachine.SetState((int)State.STATE_IDLE);
        }
    }

    protected override void StateIdleUpdate()
    {
        base.StateIdleUpdate();
    }

    protected override void StateOutUpdate()
    {
        m_Position -= m_Progression;

        if (m_Position <= m_BottomLimit)
        {
            NotificationManager.Instance.Finish(this);

            if(LevelManager.Instance == null)
            {
                // Slots 0 to 2 are the three active mission slots, and each unlocked one is
                // replaced.
                MissionManager.Instance.CheckIfMissionNewlyUnlocked(0);
                MissionManager.Instance.CheckIfMissionNewlyUnlocked(1);
                MissionManager.Instance.CheckIfMissionNewlyUnlocked(2);
            }
            
            Destroy(gameObject);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // DontDestroyOnLoad keeps the notification alive across scene loads until the Destroy call
        // at the end of the out state.
        DontDestroyOnLoad(this);

        // Every renderer under the containers starts hidden. m_RendererContainers must be
        // assigned, because iterating a null array throws here.
        foreach (GameObject gameobject in m_RendererContainers)
        {
            Renderer[] _renderer = gameobject.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in _renderer)
            {
                r.enabled = false;
            }
        }
    }


    protected override void StateOutEnter()
    {
        // With no buttons, the out transition skips the button animation. Otherwise m_buttonMoved
        // restarts at 0 and each button is asked to transition.
        if (m_buttonCount == 0)
            return;

        m_transitionButtonOut = true;
        m_buttonMoved = 0;

        for (int i = 0; i < m_buttonCount; ++i)
            m_buttonList[i].askTransition();
    }

    protected override void OnDestroy()
    {
        mCamera = null;
        mContent = null;
        m_ScreenStateMachine = null;
    }

    public override void SetInfosNotification(NotificationManager.MessageDisplay ConstructNotification)
    {
        m_Description.Text = ConstructNotification.m_Description;

        m_Type = ConstructNotification.m_Type;
        // Sets the per-update drop in the out state. MissionManager.OnMissionUnlocked passes the
        // mission's Progress here, with a top limit of 0.01 and a bottom limit of -1.
        m_Progression = ConstructNotification.m_Progression;
        m_TopLimit = ConstructNotification.m_TopLimit;
        m_BottomLimit = ConstructNotification.m_BottomLimit;
        m_Timer = ConstructNotification.m_Timer;
        // A reward of "50" gives "+ 50 " followed by ApplicationConfig.m_Coin.
        m_Reward.Text = "+ " + ConstructNotification.m_Reward + " " +ApplicationConfig.m_Coin;
    }
}
