/*
 * Shows the score popup between levels or after a run. It has animated coin and distance counters,
 * a level line or new-record badge, and a row of mission goals. The static m_BetweenLevel picks
 * the mode. Between levels the popup's buttons are hidden; it closes itself on a timer and can be
 * skipped by a touch. After a run the level completion is recorded, and the player leaves through
 * quit or retry. Player input is locked while the popup is open and unlocked with a delay on
 * destruction.
 */
using UnityEngine;
using System.Collections;

public class RewardPopup : BasePopup
{
    public const string		m_LocTitle						= "Score_Title";
    public const string		m_LocCoinsLabel					= "Label_Coins";
    public const string		m_LocKMLabel					= "Label_Distance";
    public const string		m_LocKM							= "HUD_Km";
    public const string		m_LocCurrentLevel				= "Score_Level";
    public const string     m_LocNewHighScore               = "Score_new";
	
    /// <summary>
    /// Read in both Awake and OnDestroy; if it changes while a popup lives, OnDestroy removes a
    /// different back-button handler than the one Awake added.
    /// </summary>
    public static bool      m_BetweenLevel                  = true;

    public SpriteText		m_TitleSprite;
    public SpriteText		m_CurrentLevelSprite;
	public UIButton			m_Button_Quit;
	public UIButton			m_Button_Next;
	public TextIncrementationWithLabel	m_Coins;
	public TextIncrementationWithLabel	m_KMs;
    public GoalDisplay[]    m_GoalsDisplay; // about level quest
    public Animation[]      m_GoalsAnimations;
    public SpriteText       m_NewHighScore;
    public Animation        m_AnimMain;
    public GameObject[]     m_RendererContainers;

    /// <summary>
    /// Set by WaitForSkip after the configured delay; a touch or click then closes the popup.
    /// </summary>
    private bool            m_CanSkip                       = false;
    private bool            m_ValidHide                     = false; // to hide popup one update later

    protected override void OnDestroy()
    {
        GoalDisplay.CallbackGoalAnimComplete -= OnAnimGoalComplete;

        if (m_BetweenLevel) {
            m_AndroidBackMethod -= HidePopup;
        } else {
            m_AndroidBackMethod -= Button_Quit_OnClick;
        }

        // GameObject
        m_Button_Quit = null;
        m_Button_Next = null;
        m_TitleSprite = null;
        m_Coins = null;
        m_KMs = null;
        m_GoalsDisplay = null;
        m_NewHighScore = null;
        // coroutines
        StopCoroutine("WaitForSkip");
        StopCoroutine("WaitAndHide");
        if (PlayerCharacter.Instance != null) {
            PlayerCharacter.Instance.UnlockInputWithDelay();
        }
        // parent
        base.OnDestroy();
    }
    // Use this for initialization
    protected override void Awake () 
    {
        base.Awake();

        GoalDisplay.CallbackGoalAnimComplete += OnAnimGoalComplete;

        if (m_BetweenLevel) {
            m_AndroidBackMethod += HidePopup;
        } else {
            m_AndroidBackMethod += Button_Quit_OnClick;
        }
        
        m_TitleSprite.Text              = LocalizationManager.Instance.GetString(m_LocTitle);
        m_NewHighScore.Text             = LocalizationManager.Instance.GetString(m_LocNewHighScore);
        // Between levels the coin counter uses the score-coin sound; after a run it uses a button
        // sound.
        FabricManagerExt.SoundEvent sfx = (m_BetweenLevel) ? FabricManagerExt.SoundEvent.wcisc_score_coin : FabricManagerExt.SoundEvent.sxp_udnt_btn;

        // Without a player the counters, timers, level line and input lock are all skipped, though
        // the title and record text are still set.
        if (PlayerCharacter.Instance == null) {
            return;
        }

        // Coins count up from 0 to CoinEarned; distance counts up to the displayed distance, with
        // the localized km string as its format.
        m_Coins.SetText(LocalizationManager.Instance.GetString(m_LocCoinsLabel) + " ", 0, PlayerCharacter.Instance.CoinEarned, 1.5f, null, "{0}", sfx, false, true);
        m_KMs.SetText(LocalizationManager.Instance.GetString(m_LocKMLabel) + " ", 0, LevelManager.Instance.PlayerDistTraveledToDisplay, 1.5f, null, LocalizationManager.Instance.GetString(m_LocKM), FabricManagerExt.SoundEvent.ui_wcisc_btn, false, false);

        // level quests
        if (m_BetweenLevel) {
            // Both timers start together: skipping becomes possible after TimeBeforeSkip, and the
            // popup closes itself after TimeShow unless a touch closed it first.
            StartCoroutine(WaitForSkip(ComplementLevelDesign.Instance.m_RewardPopup_TimeBeforeSkip));
            StartCoroutine(WaitAndHide(ComplementLevelDesign.Instance.m_RewardPopup_TimeShow));
            m_Button_Quit.gameObject.SetActive(false);
            m_Button_Next.gameObject.SetActive(false);
            // The level shown is one-based: a CurrentLevelDisplay of 2 displays as 3.
            m_CurrentLevelSprite.Text                  = LocalizationManager.Instance.GetString(m_LocCurrentLevel).Replace("{0}", (LevelManager.Instance.CurrentLevelDisplay + 1).ToString());
            m_NewHighScore.gameObject.SetActive(false);
        } else {
            m_CurrentLevelSprite.Text                  = string.Empty;
            // This call both records the completed level and reports whether the distance set a
            // new record; the badge hides when it didn't.
            bool isNewRecord                           = CurrentUserManager.Instance.CompleteLevel(LevelManager.Instance.PlayerDistTraveledToDisplay);
            if (isNewRecord == false) {
                m_NewHighScore.gameObject.SetActive(false);
            }
        }
        PlayerCharacter.Instance.InputLocked            = true;
    }

    protected override void Start() 
    {
        base.Start();

        // Progress is saved every time the popup starts, in both modes.
        ProfileManager.Instance.SaveAllFiles();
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
        // Every renderer under each container is switched off at start.
        for (int j = 0; j < m_RendererContainers.Length; ++j) {
            Renderer[] rends = m_RendererContainers[j].GetComponentsInChildren<Renderer>();
            foreach (Renderer rend in rends)
                rend.enabled = false;
        }
    }

    protected override void StateOutEnter() 
    {
        base.StateOutEnter ();

        Destroy(gameObject);
    }

    protected override void StateIntroEnter() 
    {
        base.StateIntroEnter();
        // The intro goes straight to idle, and idle entry plays the in-animation.
        m_ScreenStateMachine.SetState(STATE_IDLE); // from state_intro
    }

    protected override void StateIdleEnter() {
        base.StateIdleEnter();
        m_AnimMain.Play("RewardPopup_IN");

        if (m_BetweenLevel) {
            FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.stng_dr_levelup);
        }
    }

    protected override void StateIdleUpdate() 
    {
        base.StateIdleUpdate();

        if (m_CanSkip) {
            // touchCount counts held touches, so a finger already resting on the screen closes the
            // popup as soon as skipping is allowed.
            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0)) {
                Close();
                m_CanSkip = false;
            }
        }
        // Hides only after Close set the flag and the out animation has stopped playing.
        if (m_ValidHide && !m_AnimMain.isPlaying) {
            m_ValidHide = false;
            HidePopup();
        }
    }

    IEnumerator WaitForSkip(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        m_CanSkip = true;
    }

    IEnumerator WaitAndHide(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        Close();
        // Cleared so a later touch can't call Close again.
        m_CanSkip = false;
    }

    public void Close() 
    {
        m_ValidHide = true; // do not remove this popup until all animation are playing, 1 frame later by the way
        m_AnimMain.Play("RewardPopup_OUT");
    }

    /// <summary>
    /// After a run, plays the achieved animation on the lowest-numbered completed goal only;
    /// OnAnimGoalComplete chains the rest. Example: with goals 0 and 2 complete, goal 0 plays now
    /// and goal 2 plays when goal 0 reports done.
    /// </summary>
    public void PopupInDone() {
        // level completion between 2 levels, nothing to do
        if (m_BetweenLevel == false) {
            bool foundCompleted  = false;
            if (MissionManager.Instance.GetMissionComplete(0)) {
                m_GoalsAnimations[0].Play("RewardPopup_GoalAchieved");
                foundCompleted = true;
            } else if (MissionManager.Instance.GetMissionComplete(1)) {
                m_GoalsAnimations[1].Play("RewardPopup_GoalAchieved");
                foundCompleted = true;
            } else if (MissionManager.Instance.GetMissionComplete(2)) {
                m_GoalsAnimations[2].Play("RewardPopup_GoalAchieved");
                foundCompleted = true;
            }
            if (foundCompleted) {
                FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.ui_dr_acheivement);
            }
        }
    }

    public void OnAnimGoalComplete(int _id) {
        // max 2 animation per session, to not overload display with notification
        // we launch next animation only if current is complete
        if (_id == 0) {
            if (MissionManager.Instance.GetMissionComplete(1)) {
                m_GoalsAnimations[1].Play("RewardPopup_GoalAchieved");
            } else if (MissionManager.Instance.GetMissionComplete(2)) {
                m_GoalsAnimations[2].Play("RewardPopup_GoalAchieved");
            }
        } else if (_id == 1) {
            if (MissionManager.Instance.GetMissionComplete(2)) {
                m_GoalsAnimations[2].Play("RewardPopup_GoalAchieved");
            }
        }
    }

    public void Button_Retry_OnClick() 
    {
        HidePopup();

        // A max level above -1 means a level has been reached, so the player picks one; otherwise
        // play restarts at level 0.
        if (CurrentUserManager.Instance.GetMaxLevelReached() > -1) {
            PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.LevelPopup);
        } else {
            LevelManager.Instance.Restart(0);
        }

        PlayButtonSfx();
    }

    /// <summary>
    /// Also the back-button action for popups shown after a run.
    /// </summary>
    public void Button_Quit_OnClick() {
        HidePopup();

        GameplayManager.Instance.OnQuit();
        ApplicationManager.Instance.LoadScreen(ApplicationConfig.SCREEN.CustomisationScreen);
        PlayButtonSfx();
    }
}
