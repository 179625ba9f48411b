/*
 * Drives the hero customisation menu, where four category buttons (rider, sword, shield, flag)
 * switch the shown item part and the hero's menu animation. Awake loads a light probe asset
 * through Data.Load, and OnLightLoaded installs a clone of it as the scene light probes; OnDestroy
 * destroys that clone. Start swaps audio banks from game to UI, subscribes to the hero model
 * callback, gives a hero with no nation the Fire nation, then selects the rider category. Every
 * select handler stores m_CurrentCat, refreshes the buttons through InitScreen and shows the item
 * part through LoadInfos.
 */
using UnityEngine;
using System;

using static ApplicationConfig;


public class CustomisationScreen : UIScreen
{
	#region members
	
	/// <summary>
	/// NONE makes LoadInfos hide the info panel; each other value has its own button and select
	/// handler.
	/// </summary>
	public enum Customisation_Category { NONE, RIDER, SWORD, SHIELD, FLAG };

	public ButtonCatCustomisationScreen m_Btn_Rider;
	public ButtonCatCustomisationScreen m_Btn_Sword;
	public ButtonCatCustomisationScreen m_Btn_Shield;
	public ButtonCatCustomisationScreen m_Btn_Flag;

	public GameObject m_InfosPart;
	public ItemPartDisplay m_ItemPartDisplay;
	
	public StatsDisplay m_StatsDisplay;
	public GameObject m_RefObject3D;
	public GameObject m_Shadow;

	/// <summary>
	/// Holds NONE, the enum default, until Start calls OnRiderSelect.
	/// </summary>
	private Customisation_Category m_CurrentCat;
	
	
	private string m_PathLight = "LightProbes";
	private string m_NameLight = "LightProbesMenu";
	private LightProbes m_LightProbe;
	
	/// <summary>
	/// One-shot flag so Update re-layers the shadow object only on its first call.
	/// </summary>
	private bool m_Init = false;
	
	
	#endregion


	#region methods

	protected override void OnDestroy()
	{
		// Detaches the handlers added in Awake and Start; removing a delegate that
		// InitCharacterHero already removed has no effect.
		m_AndroidBackMethod -= Button_Back_OnClick;
		CurrentUserManager.CallbackEndGetCharactersHero -= InitCharacterHero;
		
		// The singleton may already be gone during teardown, hence the null check.
		if(ApplicationManager.Instance != null)		
			ApplicationManager.Instance.HideStaticScreen(SCREEN.BackgroundScreen);		
			
		m_Btn_Rider = null;
		m_Btn_Sword = null;
		m_Btn_Shield = null;
		m_Btn_Flag = null;
		
		m_InfosPart = null;
		m_ItemPartDisplay = null;
		
		m_StatsDisplay = null;
		
		base.OnDestroy();

		// Destroys the clone made in OnLightLoaded, which this screen owns.
		Destroy(m_LightProbe);
		m_LightProbe = null;
		
		m_Shadow = null;
	}


	protected override void Awake()
	{
		base.Awake();
		
		m_AndroidBackMethod += Button_Back_OnClick;
		
		

		// LOAD LIGHT
		Data.Load(m_PathLight, m_NameLight, typeof(LightProbes), OnLightLoaded, string.Empty, false);
	}
	
	public void OnLightLoaded(string _id, UnityEngine.Object _obj)
	{
		// The scene gets a clone rather than the loaded asset, and OnDestroy destroys that clone.
		m_LightProbe = GameObject.Instantiate(_obj) as LightProbes;
		LightmapSettings.lightProbes = m_LightProbe;
	}
	
	
	protected override void Start()
	{
		base.Start();

// The game bank is unloaded and the UI bank loaded before the menu music starts.
FabricManagerExt.Instance.UnloadBank(FabricManagerExt.Group.GAME_GROUP);
FabricManagerExt.Instance.LoadBank(FabricManagerExt.Group.UI_GROUP);

FabricManagerExt.Instance.StartMusic(FabricManagerExt.SoundEvent.mus_dr_menu);
LoaderManager.Instance.Launch(ApplicationConfig.GAMESTATE.InMainMenu);		

		// m_CurrentCat is still NONE here; the rider state reaches the buttons later through
		// OnRiderSelect and InitScreen.
		m_Btn_Rider.InitCatButton(Customisation_Category.RIDER, m_CurrentCat);
		m_Btn_Sword.InitCatButton(Customisation_Category.SWORD, m_CurrentCat);
		m_Btn_Shield.InitCatButton(Customisation_Category.SHIELD, m_CurrentCat);
		m_Btn_Flag.InitCatButton(Customisation_Category.FLAG, m_CurrentCat);
		
		m_StatsDisplay.Init(true, null, null);
		
		// HIDE INFOS
		m_InfosPart.SetActive(false);
		
		ApplicationManager.Instance.LoadStaticScreen(SCREEN.BackgroundScreen);
		
		
		// Subscribed before the hero display is selected, so InitCharacterHero can place the hero
		// model under m_RefObject3D when the callback fires.
		CurrentUserManager.CallbackEndGetCharactersHero += InitCharacterHero;
		
		CurrentUserManager.Instance.SelectHeroDisplay(CurrentUserManager.Instance.CurrentHero.m_InfoStat.Nation);
		
		CurrentUserManager.Instance.CurrentHero.GenerateBaseStat();
			
		// A hero whose base stats have no nation is given the Fire nation through ChangeHeroInfo.
		if(CurrentUserManager.Instance.CurrentHero.BaseStat.Nation == GlobalStat.NATION.None)		
			CurrentUserManager.Instance.ChangeHeroInfo(GlobalStat.NATION.Fire);		
		
		// Opens on the rider category; PlayerHero must already exist, because OnRiderSelect reads
		// its components.
		OnRiderSelect();
	}
	
	
	private void InitCharacterHero()
	{
		// Unsubscribes itself first, so one subscription builds the model only once.
		CurrentUserManager.CallbackEndGetCharactersHero -= InitCharacterHero;

		CurrentUserManager.Instance.InitCharacterHeroObject(m_RefObject3D.transform);
		
		CurrentUserManager.Instance.PlayerHero.GetComponent<HeroCustom>().SetMenuAnim();
	}
	
	
	protected override void Update()
	{
		base.Update();
		
		if(!m_Init)
		{
			m_Init = true;
			
			// Runs on the first Update, not in Awake or Start, and puts the shadow object and its
			// children on the Hud_Shadow layer.
			AbstractPopup.SetLayerRecursively(m_Shadow, LayerMask.NameToLayer("Hud_Shadow"));
		}
	}
	
	
	public override void UnlockScreen()
	{
		base.UnlockScreen();
	}

	
	public void InitScreen()
	{
		m_Btn_Rider.ChangeState(m_CurrentCat);
		m_Btn_Sword.ChangeState(m_CurrentCat);
		m_Btn_Shield.ChangeState(m_CurrentCat);
		m_Btn_Flag.ChangeState(m_CurrentCat);
	
		// Every category except rider calls GetObjectHero with null.
		if(m_CurrentCat != Customisation_Category.RIDER)	
			CurrentUserManager.Instance.GetObjectHero(null);	
				
		LoadInfos();
	}

	
	public void LoadInfos()
	{		
		switch(m_CurrentCat)
		{
			case Customisation_Category.RIDER:
				break;
			
			case Customisation_Category.SWORD:
			case Customisation_Category.SHIELD:
			case Customisation_Category.FLAG:
				break;
		}
		
		
		// NONE hides the info panel; any other category shows it and passes the category to the
		// item part display.
		if(m_CurrentCat == Customisation_Category.NONE)	
			m_InfosPart.SetActive(false);		
		else
		{
			m_InfosPart.SetActive(true);
			m_ItemPartDisplay.InitItemPart(m_CurrentCat);
		}
	}
	
	
	/// <summary>
	/// All four select handlers follow one order: set the matching menu animation, refresh equipped
	/// items, store the category, rebuild through InitScreen, then play the click sound.
	/// </summary>
	public void OnRiderSelect()
	{
		CurrentUserManager.Instance.PlayerHero.GetComponent<HeroCustom>().SetMenuAnim();
		CurrentUserManager.Instance.PlayerHero.GetComponent<HeroCustomisation>().UpdateItemsForEquip();
		
		m_CurrentCat = Customisation_Category.RIDER;
		
		InitScreen();
		
		PlayButtonSfx();
	}
	
	
	public void OnSwordSelect()
	{
		CurrentUserManager.Instance.PlayerHero.GetComponent<HeroCustom>().SetMenuAnimSword();
		CurrentUserManager.Instance.PlayerHero.GetComponent<HeroCustomisation>().UpdateItemsForEquip();
		
		m_CurrentCat = Customisation_Category.SWORD;
		
		InitScreen();
		
		PlayButtonSfx();
	}


	public void OnShieldSelect()
	{
		CurrentUserManager.Instance.PlayerHero.GetComponent<HeroCustom>().SetMenuAnimShield();
		CurrentUserManager.Instance.PlayerHero.GetComponent<HeroCustomisation>().UpdateItemsForEquip();
		
		m_CurrentCat = Customisation_Category.SHIELD;
		
		InitScreen();
		
		PlayButtonSfx();
	}


	public void OnFlagSelect()
	{
		CurrentUserManager.Instance.PlayerHero.GetComponent<HeroCustom>().SetMenuAnimFlag();
		CurrentUserManager.Instance.PlayerHero.GetComponent<HeroCustomisation>().UpdateItemsForEquip();
		
		m_CurrentCat = Customisation_Category.FLAG;
		
		InitScreen();
		
		PlayButtonSfx();
	}
	

	// events
	public void Button_Back_OnClick()
	{
		// Also bound to the Android back button in Awake.
		ApplicationManager.Instance.LoadPreviousScreen();
		
		PlayBackButtonSfx();
	}

	
	public void Button_Play_OnClick()
	{
		// Play only goes ahead when the item part is neither UNLOCK (not bought) nor LOCK.
		// Otherwise a popup asks for a valid selection, and nothing is saved or loaded.
		if(m_ItemPartDisplay.GetCurrentState() != ItemPartDisplay.PART_STATE.UNLOCK && m_ItemPartDisplay.GetCurrentState() != ItemPartDisplay.PART_STATE.LOCK)
		{
			// The profile is saved before Level_00 loads, and equipped items are refreshed once
			// more just before the load.
			ProfileManager.Instance.SaveUserFiles();
			
			CurrentUserManager.Instance.PlayerHero.GetComponent<HeroCustomisation>().UpdateItemsForEquip();
			
			ApplicationManager.Instance.LoadLevel("Level_00" , true);
			
			FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.ui_dr_btn_level);
		}
		else
		{
			// Title and message both come from localisation keys.
			PopupManager.SetInfoOneButton l_info = new PopupManager.SetInfoOneButton();
			
			l_info.s_Title = LocalizationManager.Instance.GetString("Popup_Valid_Selection_Title");
			
			l_info.s_Message = LocalizationManager.Instance.GetString("Popup_Valid_Selection");
			
			PopupManager.Instance.ShowGenericPopup( POPUP.OneButtonPopup, l_info);
		}
	}
	
	
	public void Button_Unlock_OnClick()
	{
		PopupManager.Instance.ShowPopup(POPUP.CodePopup);
		
		PlayButtonSfx();
	}
	
	
	public void OnBtnCHEAT()
	{
		// Adds a fixed 1000 coins to the current user.
		CurrentUserManager.Instance.AddOrSubtractCoins(1000);
		
		PlayButtonSfx();
	}
	
	#endregion	
}
