/*
 * Shows the mission goals before play, with time frozen: entering the intro sets the time scale to
 * 0 and goes straight to idle. After a short delay, a tap, click or back press restores the time
 * scale to 1 and hides the popup. Leaving the popup starts the gameplay music and destroys it.
 */
using UnityEngine;

public class StartPopup : BasePopup
{
    public const string		m_LocTitle                          = "Goals_Title";
    public const string		m_LocTapTo                          = "Start_Tap";
    public const string		m_LocTapTo_PC                       = "Start_Tap_PC";


    public SpriteText		m_TitleText;
    public SpriteText		m_TapToText;
    public GoalDisplay[]    m_GoalsDisplay;


    private float			m_CurrentTime;
    private bool			m_CanSkip;
    /// <summary>
    /// Counted in idle updates, not seconds, because time is frozen: m_CurrentTime rises by 1 per
    /// update, so skipping unlocks on the third idle update.
    /// </summary>
    private float			m_TimeBeforeSkip					= 3.0f;

    protected override void OnDestroy()
    {
        m_AndroidBackMethod -= Skip;

        // GameObject
        m_TitleText = null;
        m_TapToText = null;
        m_GoalsDisplay = null;
        // parent
        base.OnDestroy();
    }
    // Use this for initialization
    protected override void Awake () 
    {
        base.Awake();

        // Registered at once, but Skip ignores presses until the delay has passed.
        m_AndroidBackMethod += Skip;

        m_TitleText.Text = LocalizationManager.Instance.GetString(m_LocTitle);
        m_TapToText.Text = LocalizationManager.Instance.GetString(m_LocTapTo);

        // get gameplay music, music will change on popup out
        FabricManagerExt.Instance.m_MenuMusicStarted        = false;
        FabricManagerExt.Instance.m_CurrentMusic            = string.Empty;

        m_CurrentTime										= 0.0f;
    }

    protected override void Start() 
    {
        base.Start();
        // Goal slot i shows mission i, with its progress text appended when the mission asks for
        // it.
        for (int currGoal = 0; currGoal < m_GoalsDisplay.Length; ++currGoal) {
            string         strGoal = MissionManager.Instance.GetMissionDescription(currGoal); // first string

            // can be used with mission conditions, for example "you need to have 500m in that level
            // that string will be appened, ex : "Avoid 3 barrel 2/3"
            bool toShowProgress = MissionManager.Instance.GetMissionShowProgress(currGoal);
            if (toShowProgress) {
                strGoal += " " + MissionManager.Instance.GetMissionTextProgress(currGoal);
            }
            m_GoalsDisplay[currGoal].InitGoal(strGoal, MissionManager.Instance.GetReward(currGoal), MissionManager.Instance.GetMissionComplete(currGoal), currGoal);
        }
    }

    protected override void StateOutEnter() 
    {
        FabricManagerExt.Instance.StartMusic(FabricManagerExt.SoundEvent.mus_dr_game);

        base.StateOutEnter();

        Destroy(gameObject);
    }

    protected override void StateIntroEnter() 
    {
        base.StateIntroEnter();
        m_ScreenStateMachine.SetState(STATE_IDLE); // from state_intro
        // Freezing time stops time-based gameplay while the goals show; Skip undoes it.
        Time.timeScale = 0;
    }

    protected override void StateIdleUpdate() 
    {
        base.StateIdleUpdate();

        if (m_CurrentTime < m_TimeBeforeSkip)
        {
            // A plain increment per update; deltaTime would be zero at a time scale of 0.
            m_CurrentTime++;

            if (m_CurrentTime >= m_TimeBeforeSkip)
            {
                m_CanSkip = true;
            }
        }

        if (m_CanSkip)
        {
            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
            {
                Skip();
            }
        }
    }

    public void Skip()
    {
        // This guard makes an early back press do nothing and keeps the popup from being hidden
        // twice.
        if (m_CanSkip)
        {
            Time.timeScale = 1;
            HidePopup();
            m_CanSkip = false;
        }
    }
}
