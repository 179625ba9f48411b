/*
 * Pause popup. Awake sets timeScale to 0, and Start fills each goal display with the mission of
 * the same index, its optional progress, reward and completion state, then lowers game music to
 * 0.1. Music and sound toggles work as on the options screen. Leaving restores music volume and
 * sound options and destroys the popup. Cancel and the confirmed Quit both set timeScale back to 1
 * before hiding, and Quit also ends gameplay and loads the main menu.
 */
using UnityEngine;

using static ApplicationConfig;


public class PausePopup: BasePopup
{
	#region members
	
	public static string m_LocTitle = "Pause_Title";
	
	public SpriteText m_TextTitle;
	
	public GoalDisplay[] m_GoalsDisplay;
	
	/// <summary>
	/// These reach the confirm popup unchanged; only the message key is localised in Quit_OnClick.
	/// </summary>
	public static string m_LocTitleQuitPopup = "";
	public static string m_LocMessageQuitPopup = "QuitToMainMenu_Confirmation";
	public static string m_LocBtnYesQuitPopup = "YES";
	public static string m_LocBtnNoQuitPopup = "NO";
	
	public UIStateToggleBtn m_MusicToggle;
	public UIStateToggleBtn m_SfxToggle;
	
	#endregion
	
	
	#region methods
	
	protected override void OnDestroy()
	{
		m_AndroidBackMethod -= Cancel_OnClick;
			
		m_TextTitle = null;
		
		m_GoalsDisplay = null;
		
		base.OnDestroy();
	}

	
	protected override void Awake()
	{
		base.Awake();
		
		m_AndroidBackMethod += Cancel_OnClick;
		
		Time.timeScale = 0;
		
		m_TextTitle.Text = LocalizationManager.Instance.GetString(m_LocTitle);
	}
	
	
	protected override void Start()
	{
		base.Start();
		
		// Display i shows mission i, so the array length sets how many missions appear.
		for(int i = 0; i < m_GoalsDisplay.Length; ++i)
		{
			string l_missionDescription = MissionManager.Instance.GetMissionDescription(i);
			
			if(MissionManager.Instance.GetMissionShowProgress(i))
			{
				// Progress text follows a space, e.g. "Kill enemies" and "3/5" give "Kill enemies
				// 3/5".
				l_missionDescription += " " + MissionManager.Instance.GetMissionTextProgress(i);
			}
			m_GoalsDisplay[i].InitGoal(l_missionDescription, MissionManager.Instance.GetReward(i), MissionManager.Instance.GetMissionComplete(i), i);
		}
		
		// StateOutEnter raises this back to 1.
		FabricManagerExt.Instance.LowerMusicGameVolume(0.1f);
		
		UpdateMusicToggle();
		UpdateSfxToggle();
	}

	
	protected override void StateOutEnter()
	{
		base.StateOutEnter();
		
        FabricManagerExt.Instance.LowerMusicGameVolume(1f);
		
        // Applies the stored mute settings again after the volume is restored.
        OptionsManager.Instance.ApplySoundsOptions();
		
		Destroy (gameObject);
	}
	
	
	
	
	private void UpdateMusicToggle()
	{
		if (OptionsManager.Instance.mMusicMuted)
		{
			// State 1 stands for muted and 0 for playing.
			m_MusicToggle.SetToggleState(1);
		}
		else
		{
			m_MusicToggle.SetToggleState(0);
		}
	}
	
	private void UpdateSfxToggle()
	{	
		if (OptionsManager.Instance.mSoundFXMuted)
		{
			m_SfxToggle.SetToggleState(1);
		}
		else
		{
			m_SfxToggle.SetToggleState(0);
		}
	}
	
	
	//--------------------
	// PUBLIC FUNCTIONS
	//--------------------
	public void Cancel_OnClick()
	{
		// Time resumes before the popup hides.
		Time.timeScale = 1;
		
		HidePopup();
		
		PlayButtonSfx();
	}

	
	public void Quit_OnClick()
	{
		PopupManager.SetInfoConfirm l_info = new PopupManager.SetInfoConfirm(m_LocTitleQuitPopup, LocalizationManager.Instance.GetString(m_LocMessageQuitPopup), QuitYes, QuitNo, m_LocBtnYesQuitPopup, m_LocBtnNoQuitPopup);
			
		PopupManager.Instance.ShowGenericPopup(POPUP.ConfirmPopup, l_info );
	}
 
	public void QuitYes()
	{
		Time.timeScale = 1;
		
		HidePopup();
		
		// Runs after the popup hides and before the main menu loads.
		GameplayManager.Instance.OnQuit();
		
		ApplicationManager.Instance.LoadScreen(SCREEN.MainMenuScreen);
	}
	
	public void QuitNo()
	{
	}
	
	public void OnMusicTap()
	{
		PlayButtonSfx();
		
		// TOGGLE MUSIC BOOL
		OptionsManager.Instance.mMusicMuted = !OptionsManager.Instance.mMusicMuted;
		// Applied first, then the toggle is redrawn from the stored flag.
		OptionsManager.Instance.ApplySoundsOptions();
		UpdateMusicToggle();
	}
	
	public void OnSfxTap()
	{
		PlayButtonSfx();
		
		// TOGGLE SFX BOOL
		OptionsManager.Instance.mSoundFXMuted = !OptionsManager.Instance.mSoundFXMuted;
		OptionsManager.Instance.ApplySoundsOptions();	
		UpdateSfxToggle();
	}

	#endregion
}
