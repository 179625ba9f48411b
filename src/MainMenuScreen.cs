/*
 * Main menu screen. It installs the menu light probes, swaps audio banks to the UI group and
 * starts menu music one second later, and shows the current hero's nation text. Start subscribes
 * to the dragon and hero model callbacks, whose handlers unsubscribe themselves and build the
 * models under m_RefObject3D. OnDestroy drops both subscriptions and the dragon mesh. Buttons lead
 * to other screens, the code popup, or a quit confirmation that saves all profile files first.
 */
using UnityEngine;
using System;

using static ApplicationConfig;


public class MainMenuScreen: UIScreen
{
	#region members
	
	public SpriteText m_NumVersion;
	
	public UITextField m_TextField_PostWall;
	public SpriteText m_CPUQuality;
	public SpriteText m_GPUQuality;
	
	public SpriteText m_CurrentHeroText;
	public ButtonDropDown m_BtnDropDown;
	
	public GameObject m_RefObject3D;
	
	public GameObject m_Shadow;
	
	private LightProbes m_LightProbe;
	
	private string m_LocQuitMessage = "Quit_Confirmation";

	private string m_PathLight = "LightProbes";
	private string m_NameLight = "LightProbesMenu";
	
	private bool m_Init = false;
	
	#endregion
	
	
	#region methods
	
	protected override void OnDestroy()
	{
		// Detaches the quit prompt that Awake bound to the back button.
		m_AndroidBackMethod -= OnQuitGame;
		
		// The character callbacks stay subscribed when no hero was set or the models had not loaded.
		CurrentUserManager.CallbackEndGetCharacters -= InitCharacterDragon;
		CurrentUserManager.CallbackEndGetCharactersHero -= InitCharacterHero;
		
		m_NumVersion = null;
		m_CurrentHeroText = null;
		
		m_CPUQuality = null;
		m_GPUQuality = null;
		
		m_BtnDropDown = null;
		
		// Both singletons may already be destroyed during teardown, so each is null-checked.
		if(CurrentUserManager.Instance != null)
		{
			CurrentUserManager.Instance.DestroyMeshDragon();
		}
		
		if(ApplicationManager.Instance != null)
		{
			ApplicationManager.Instance.HideStaticScreen(SCREEN.BackgroundScreen);
		}
		
		base.OnDestroy();
		
		// Destroys the light probe clone this screen made in OnLightLoaded.
		Destroy(m_LightProbe);
		m_LightProbe = null;
		
		m_Shadow = null;
	}

	
	protected override void Awake()
	{
		base.Awake();
		
		// LOAD LIGHT
		Data.Load(m_PathLight, m_NameLight, typeof(LightProbes), OnLightLoaded, string.Empty, false);
						
		// On this screen the back button opens the quit confirmation instead of navigating back.
		m_AndroidBackMethod += OnQuitGame;
	}
	
	
	public void OnLightLoaded(string _id, UnityEngine.Object _obj)
	{
		// The scene gets a clone, not the loaded asset, and OnDestroy destroys that clone.
		m_LightProbe = GameObject.Instantiate(_obj) as LightProbes;
		LightmapSettings.lightProbes = m_LightProbe;
	}

	private void PlayMusic()
	{
		FabricManagerExt.Instance.StartMusic(FabricManagerExt.SoundEvent.mus_dr_menu);
	}
	
	protected override void Start()
	{
		FabricManagerExt.Instance.UnloadBank(FabricManagerExt.Group.GAME_GROUP);
		FabricManagerExt.Instance.LoadBank(FabricManagerExt.Group.UI_GROUP);

		// Invoke finds PlayMusic by its name string, so renaming that method stops the delayed
		// music.
		Invoke("PlayMusic", 1f);
		
		// Applies the stored mute settings right after the bank swap.
		OptionsManager.Instance.ApplySoundsOptions();
		
		// base.Start runs only after the audio setup here, while the other screens call it first.
		base.Start();

		// DISPLAY BACKGROUND
		ApplicationManager.Instance.LoadStaticScreen(SCREEN.BackgroundScreen);

		LoaderManager.Instance.Launch(ApplicationConfig.GAMESTATE.InMainMenu);

		CurrentUserManager.CallbackEndGetCharacters += InitCharacterDragon;
		
		CurrentUserManager.CallbackEndGetCharactersHero += InitCharacterHero;

		// Skipped when no hero is set yet. The callbacks then stay subscribed until OnDestroy.
		if(CurrentUserManager.Instance.CurrentHero != null)
		{		
			m_CurrentHeroText.Text = CurrentUserManager.Instance.SelectHeroDisplay(CurrentUserManager.Instance.CurrentHero.m_InfoStat.Nation);
			// Reads PlayerHero's components, so PlayerHero must exist whenever CurrentHero is set.
			CurrentUserManager.Instance.PlayerHero.GetComponent<HeroCustomisation>().UpdateItemsForEquip();
		}
		
		MissionManager.Instance.InitMissionSystem();
	}

	protected override void Update ()
	{
		base.Update();
		
		if(!m_Init)
		{
			m_Init = true;
			
			// Moves the shadow and its children to the Hud_Shadow layer on the first Update only.
			AbstractPopup.SetLayerRecursively(m_Shadow, LayerMask.NameToLayer("Hud_Shadow"));
		}
	}
	
	private void InitCharacterDragon()
	{
		// Unsubscribes first, so a later raise of the event cannot build a second dragon.
		CurrentUserManager.CallbackEndGetCharacters -= InitCharacterDragon;
	
		CurrentUserManager.Instance.InitCharacterDragonObject(m_RefObject3D.transform);
		
		// The dragon model also carries a HeroCustom component for its menu animation.
		CurrentUserManager.Instance.PlayerDragon.GetComponent<HeroCustom>().SetMenuAnim();
	}
	
	private void InitCharacterHero()
	{
		CurrentUserManager.CallbackEndGetCharactersHero -= InitCharacterHero;
	
		CurrentUserManager.Instance.InitCharacterHeroObject(m_RefObject3D.transform);
		
		CurrentUserManager.Instance.PlayerHero.GetComponent<HeroCustom>().SetMenuAnim();
	}
	
	public override void UnlockScreen()
	{
		base.UnlockScreen();
	}

	
	//--------------------------
	// PUBLIC FUNCTIONS EVENTS
	//-------------------------	
	public void OnQuitGame()
	{
		// Empty title, localised message, raw YES and NO labels, and OnQuitYes and OnQuitNo as the
		// two callbacks.
		PopupManager.SetInfoConfirm l_info = new PopupManager.SetInfoConfirm(string.Empty, LocalizationManager.Instance.GetString(m_LocQuitMessage), OnQuitYes, OnQuitNo, "YES", "NO");
			
		PopupManager.Instance.ShowGenericPopup( POPUP.ConfirmPopup, l_info );
	}
 
	public void OnQuitYes()
	{
		// Saves every profile file before Application.Quit, which does nothing when run in the
		// Unity Editor.
		ProfileManager.Instance.SaveAllFiles();
		Application.Quit();
	}
	
	/// <summary>
	/// Declining takes no action here.
	/// </summary>
	public void OnQuitNo()
	{
	}
	

	// events
	public void Button_Game_OnClick()
	{
		ApplicationManager.Instance.LoadScreen(SCREEN.CustomisationScreen);
		
		PlayButtonSfx();
	}
	
	public void Button_Hero_OnClick()
	{
		PlayButtonSfx();
	}
	
	public void Button_Help_OnClick()
	{
		ApplicationManager.Instance.LoadScreen(SCREEN.HelpScreen);
		
		PlayButtonSfx();
	}
	
	public void Button_Settings_OnClick()
	{
		// Unlike the other screen loads here, this one passes false as the second argument.
		ApplicationManager.Instance.LoadScreen(SCREEN.OptionsScreen, false);
		
		PlayButtonSfx();
	}

	public void Button_Achievements_OnClick()
	{
		ApplicationManager.Instance.LoadScreen(SCREEN.AchievementsScreen);
		
		PlayButtonSfx();
	}
	
	public void Button_Unlock_OnClick()
	{
		PopupManager.Instance.ShowPopup(POPUP.CodePopup);
		
		PlayButtonSfx();
	}
	
	public void OnBtnDropDown()
	{
		m_BtnDropDown.OnBtnDropDown();
		
		PlayButtonSfx();
	}
	
	public void Button_Nordatia_OnClick()
	{
		Application.OpenURL("http://www.nordatia.com");
	}
	
	/// <summary>
	/// Unlocks all missions, then checks mission indices 0 to 2 for a newly unlocked state.
	/// </summary>
	public void Button_CHEAT_OnClick()
	{
		MissionManager.Instance.UnlockAllMissions();
		
		MissionManager.Instance.CheckIfMissionNewlyUnlocked(0);
		MissionManager.Instance.CheckIfMissionNewlyUnlocked(1);
		MissionManager.Instance.CheckIfMissionNewlyUnlocked(2);
	}
	
	#endregion
	
}
