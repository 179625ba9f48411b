/*
 * Options screen with music and sound-effect mute toggles backed by OptionsManager flags, plus
 * links to credits and back. Each tap flips a flag, applies it through ApplySoundsOptions and
 * redraws the toggle from the stored flag. The screen destroys its own GameObject when its out
 * state begins.
 */
using UnityEngine;

using static ApplicationConfig;


public class OptionsScreen: UIScreen
{
	#region members
	
	public static string m_LocTitle = "ScreenOptions_Title";
	
	
	public SpriteText m_TextTitle;
	public UIStateToggleBtn m_MusicToggle;
	public UIStateToggleBtn m_SfxToggle;
	
	#endregion
	
	
	#region methods
	
	protected override void OnDestroy()
	{
		ApplicationManager.Instance.HideStaticScreen(SCREEN.BackgroundScreen);
		
		m_TextTitle = null;
				
		m_AndroidBackMethod -= Back_OnClick;

		
		base.OnDestroy();
	}

	
	protected override void Awake()
	{
		base.Awake();
		
		m_AndroidBackMethod += Back_OnClick;
		
		m_TextTitle.Text = LocalizationManager.Instance.GetString(m_LocTitle);
		
		// The background is shown here in Awake, while the other screens show it in Start.
		ApplicationManager.Instance.LoadStaticScreen(SCREEN.BackgroundScreen);
	}
	
	
	protected override void Start()
	{
		base.Start();
		UpdateMusicToggle();
		UpdateSfxToggle();
	}

	protected override void StateOutEnter()
	{
		base.StateOutEnter();	
		// Runs after the base out-state handling, and the screen object is gone afterwards.
		Destroy (gameObject);
	}
	
	private void UpdateMusicToggle()
	{
		if (OptionsManager.Instance.mMusicMuted)
		{
			// Toggle state 1 stands for muted and 0 for playing.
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
	
	//--------------------------
	// PUBLIC FUNCTIONS EVENTS
	//-------------------------
	
			
	public void Back_OnClick()
	{
		ApplicationManager.Instance.LoadPreviousScreen();
		
		PlayBackButtonSfx();
	}
	
	
	public void Credits_OnClick()
	{
		ApplicationManager.Instance.LoadScreen(SCREEN.CreditScreen);
		
		PlayButtonSfx();
	}

	public void OnMusicTap()
	{		        
		PlayButtonSfx();

		// The toggle is redrawn from OptionsManager after the flip, so it shows the stored value,
		// not an assumed one.
		OptionsManager.Instance.mMusicMuted = !OptionsManager.Instance.mMusicMuted;
		OptionsManager.Instance.ApplySoundsOptions();
		UpdateMusicToggle();
    }
	
	public void OnSfxTap()
	{	
		PlayButtonSfx();
		
		OptionsManager.Instance.mSoundFXMuted = !OptionsManager.Instance.mSoundFXMuted;
		OptionsManager.Instance.ApplySoundsOptions();
		UpdateSfxToggle();
    }

	#endregion
	
}
