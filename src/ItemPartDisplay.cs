/*
 * Drives a paged picker for one customisation category: rider, sword, shield or flag. InitItemPart
 * sets the category, and UpdateItemPart loads either the user's upgradable items of the matching
 * type or the hero reference array, then opens on the equipped entry. ShowCurrentItem derives a
 * PART_STATE for the shown entry, updates the 3D preview and the stat icons and texts, and shows
 * the matching action button. UpdatePagination and ValidStateButtons refresh the page label and
 * the back and next buttons. Next and Back move the index and equip what is owned, and unlocking
 * goes through a confirmation popup and BuyItem.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ItemPartDisplay : MonoBehaviour {

	/// <summary>
	/// Result of GetStateItem for the shown entry; ShowCurrentItem switches on it to choose the
	/// visible action button. Items only ever get LOCK, UNLOCK, IDLE or UPGRADE_MAX; riders only
	/// get EQUIPED or IDLE.
	/// </summary>
	public enum PART_STATE:int
	{
		UNLOCK = 0,
		LOCK = 1,
		EQUIPED = 2,
		IDLE = 3,
		UPGRADE_MAX = 4
	};

	#region IHM

	/// <summary>
	/// The first icon and text pair is used for sword, shield and flag. The second and third pairs
	/// are used only on the rider page, for Hp and Atk.
	/// </summary>
	public  PackedSprite	m_StatsIco;
	public  SpriteText		m_StatsChange;

	public  PackedSprite	m_StatsIco2;
	public  SpriteText		m_StatsChange2;
	
	public  PackedSprite	m_StatsIco3;
	public  SpriteText		m_StatsChange3;

	public  UIButton		m_BtnLock;
	public	UIButton		m_BtnUnlock;
	public	UIButton		m_BtnUpgrade;
	public	UIButton		m_BtnBack;
	public	UIButton		m_BtnNext;
	public	SpriteText		m_Pagination;
	
	public	SpriteText		m_LevelDisplay;

	#endregion

	#region LOC

		/// <summary>
		/// Unlock button text is the coin prefix plus a {0} slot that ShowCurrentItem fills with
		/// the item cost. Unlike the keys below, it is used as is and not passed through
		/// LocalizationManager.
		/// </summary>
		public		static string	m_LocButtonUnlock		= ApplicationConfig.m_Coin + " {0}";
		/// <summary>
		/// Localization key, read once in Awake for the lock button text.
		/// </summary>
		public		static string	m_LocButtonLock			= "Item_Button_Unlock";
		public		static string	m_LocButtonUpgrade		= "Item_Button_Upgrade";
		public		static string	m_LocButtonUpgradeMax	= "Item_Button_Maxed";
						/// <summary>
						/// Key whose localized text has {0} for the 1-based page and {1} for the
						/// total; UpdatePagination fills both.
						/// </summary>
						string	m_LocPagination			= "Pagination";
		public		static string	m_LocButtonSelected		= "Item_Button_Selected";
		
		public		static string	m_LocValidationBuyTitle			= string.Empty;
		public		static string	m_LocValidationBuyText			= "Validation_BuyItem";
		/// <summary>
		/// These YES, NO and OK values go to the popups without a LocalizationManager lookup here.
		/// </summary>
		public		static string	m_LocValidationBuyBtnYes		= "YES";
		public 		static string	m_LocValidationBuyBtnNo			= "NO";
		
		public		static string	m_LocConfirmSuccessBuyTitle		= "BuyItem_Success_Title";
		public		static string	m_LocConfirmSuccessBuyText		= "BuyItem_Success_Message";
		public		static string	m_LocConfirmSuccessBuyBtnYes	= "OK";
												
		public		static string	m_LocConfirmFailBuyTitle		= "BuyItem_Fail_Title";
		public		static string	m_LocConfirmFailBuyText			= "BuyItem_Fail_Message";
		public		static string	m_LocConfirmFailBuyBtnYes		= "OK";

	#endregion


	#region Datas

		/// <summary>
		/// Set by InitItemPart; nearly every method branches on whether it is RIDER.
		/// </summary>
		private	CustomisationScreen.Customisation_Category	m_Category;
		/// <summary>
		/// Index of the shown entry: into m_CurrentListItems for items, or into the user manager's
		/// m_RefCurrentHero for riders.
		/// </summary>
		private int												m_CurrentPart;
		/// <summary>
		/// Count of that list or array, recomputed by UpdateItemPart and UpdateUnlock.
		/// </summary>
		private int												m_TotalParts;
		private PART_STATE										m_CurrentPartState;
		/// <summary>
		/// Upgradable items of m_CurrentItemType, fetched from CurrentUserManager in the non-rider
		/// branches.
		/// </summary>
		private List<UpgradableItem>							m_CurrentListItems;
		private	PartItem.TYPEITEM								m_CurrentItemType;
		/// <summary>
		/// Stats of the rider shown on the rider page; set in ShowCurrentItem and handed to
		/// ShopPopup by OnBtnInfos.
		/// </summary>
		private InfoStatPlayer									m_CurrentInfoStatPlayer;
		/// <summary>
		/// Found lazily in Update once the player hero exists. While it is null, ShowCurrentItem
		/// skips the item preview and the nation effect.
		/// </summary>
		private HeroCustomisation								m_HeroCustomisation;
	
	#endregion

	

#region OBJECT METHOD

	/// <summary>
	/// Removes the same two handlers Start adds, so the static callbacks stop calling into this
	/// destroyed component. It then drops the list and the references.
	/// </summary>
	private void OnDestroy()
	{
		CurrentUserManager.CallbackUnlockNation -= UpdateUnlock;
		CurrentUserManager.CallbackStatsChange -= UpdateUnlock;
		
		if (m_CurrentListItems != null)
			m_CurrentListItems.Clear();
		m_CurrentListItems = null;
	
		m_BtnLock = null;	
		m_BtnUnlock = null;	
		m_BtnUpgrade = null;	
		m_BtnBack = null;	
		m_BtnNext = null;	
		m_Pagination = null;
		m_HeroCustomisation = null;
	}	

	private void Awake()
	{
		m_BtnLock.Text = LocalizationManager.Instance.GetString(m_LocButtonLock);
	}

	private void Update()
	{
		// Polled every frame because the player hero may not exist yet when this component starts;
		// once it is found, the lookup stops.
		if (m_HeroCustomisation == null && CurrentUserManager.Instance.PlayerHero != null)
			m_HeroCustomisation = CurrentUserManager.Instance.PlayerHero.GetComponent<HeroCustomisation>();
	}

	private void Start()
	{
		// Both unlocking a nation and a stat change re-run UpdateUnlock, which reloads the entries
		// without moving the current index.
		CurrentUserManager.CallbackUnlockNation += UpdateUnlock;
		CurrentUserManager.CallbackStatsChange += UpdateUnlock;
	}

#endregion



#region

	/// <summary>
	/// Resets the index to 0 before UpdateItemPart, which may then move it to the equipped entry.
	/// </summary>
	public void InitItemPart(CustomisationScreen.Customisation_Category i_Category)
	{
		m_Category		= i_Category;
		m_CurrentPart	= 0;
	
		UpdateItemPart();
	}
	
	/// <summary>
	/// Maps the category to an item type, with RIDER mapping to None. It then loads the entries,
	/// picks the equipped one and refreshes the whole display.
	/// </summary>
	private void UpdateItemPart()
	{
		// There is no default case: a category other than these four keeps the previous item type.
		switch(m_Category)
		{
			case CustomisationScreen.Customisation_Category.RIDER:
				m_CurrentItemType = PartItem.TYPEITEM.None;
				break;
			case CustomisationScreen.Customisation_Category.SWORD:
				m_CurrentItemType = PartItem.TYPEITEM.Weapon;
				break;
			case CustomisationScreen.Customisation_Category.SHIELD:
				m_CurrentItemType = PartItem.TYPEITEM.Shield;
				break;
			case CustomisationScreen.Customisation_Category.FLAG:
				m_CurrentItemType = PartItem.TYPEITEM.Flag;
				break;
		}
		
		int iCpt = 0;
		if (m_CurrentItemType != PartItem.TYPEITEM.None)
		{
			// The list is fetched again on each call, so a purchase made in OnConfirmBuyYes
			// appears when that method calls back here.
			m_CurrentListItems = CurrentUserManager.Instance.GetAllUpgradable(m_CurrentItemType);
			m_TotalParts = m_CurrentListItems.Count;
			m_CurrentPart = GetItemEquip();
		}
		else
		{
			// Rider page: reads each hero reference and stops at the first one GetStateItem
			// reports as EQUIPED, meaning its nation matches the current hero's. For example, if
			// entry 2 matches out of 5, the page opens on "3 of 5". If no entry matches, the index
			// keeps its value, which is 0 after InitItemPart.
			m_TotalParts = CurrentUserManager.Instance.m_RefCurrentHero.Length;
			for(iCpt=0; iCpt < m_TotalParts; ++iCpt)
			{
				InfoStatPlayer iHeroInfo = InfoStatPlayer.ReadStats(CurrentUserManager.Instance.m_RefCurrentHero[iCpt]);
				iHeroInfo.GenerateBaseStat();
				// GenerateBaseStat is called on both the candidate and the current hero before
				// GetStateItem compares their BaseStat.Nation.
				CurrentUserManager.Instance.CurrentHero.GenerateBaseStat();
				
				if (GetStateItem(null, iHeroInfo) == PART_STATE.EQUIPED)
				{
					m_CurrentPart = iCpt;
					break;
				}
			}
		}

		// The display goes first, then the page label and the back and next states, all based on
		// the index chosen above.
		ShowCurrentItem();
		UpdatePagination();
		ValidStateButtons();
	}

	/// <summary>
	/// Callback for unlock and stat changes. It repeats the category mapping and reload of
	/// UpdateItemPart but keeps m_CurrentPart, so the player stays on the entry they were viewing
	/// while the count and state are refreshed.
	/// </summary>
	public void UpdateUnlock()
	{
		switch(m_Category)
		{
			case CustomisationScreen.Customisation_Category.RIDER:
				m_CurrentItemType = PartItem.TYPEITEM.None;
				break;
			case CustomisationScreen.Customisation_Category.SWORD:
				m_CurrentItemType = PartItem.TYPEITEM.Weapon;
				break;
			case CustomisationScreen.Customisation_Category.SHIELD:
				m_CurrentItemType = PartItem.TYPEITEM.Shield;
				break;
			case CustomisationScreen.Customisation_Category.FLAG:
				m_CurrentItemType = PartItem.TYPEITEM.Flag;
				break;
		}

		if (m_CurrentItemType != PartItem.TYPEITEM.None)
		{
			m_CurrentListItems = CurrentUserManager.Instance.GetAllUpgradable(m_CurrentItemType);
			m_TotalParts = m_CurrentListItems.Count;
		}
		else
		{
			m_TotalParts = CurrentUserManager.Instance.m_RefCurrentHero.Length;
		}

		ShowCurrentItem();
		UpdatePagination();
		ValidStateButtons();
	}
	
	/// <summary>
	/// Returns the index of the first item whose GetCurrentEquiped is not null, or 0 if there is
	/// none. An empty or unequipped list therefore opens on the first page.
	/// </summary>
	private int GetItemEquip()
	{
		for(var iCptNext=0; iCptNext < m_CurrentListItems.Count; ++iCptNext)
		{
			if (m_CurrentListItems[iCptNext].GetCurrentEquiped() != null)
			{
				return iCptNext;
			}
		}
		
		return 0;
	}

	/// <summary>
	/// For items only _Item is read, and for riders only _Player; callers pass null for the other.
	/// The order of the item checks matters: a locked item is LOCK whatever its upgrade. Otherwise,
	/// a GetCurrentUpgrade of -1 gives UNLOCK (shown with the buy button), a maxed item gives
	/// UPGRADE_MAX, and anything else gives IDLE.
	/// </summary>
	private PART_STATE GetStateItem(UpgradableItem _Item, InfoStatPlayer _Player)
	{
		if (m_Category != CustomisationScreen.Customisation_Category.RIDER)
		{
			if (_Item.m_Locked)
			{
				return PART_STATE.LOCK;
			}
			else if (_Item.GetCurrentUpgrade() != -1)
			{
				if (_Item.IsMaxUpgrade())
				{
					return PART_STATE.UPGRADE_MAX;
				}
				
				return PART_STATE.IDLE;
			}

			return PART_STATE.UNLOCK;
		}
		else
		{
			if (CurrentUserManager.Instance.CurrentHero.BaseStat.Nation == _Player.BaseStat.Nation)
			{
				return PART_STATE.EQUIPED;
			}
			else
			{
				return PART_STATE.IDLE;
			}
		}

	}

	private void ShowCurrentItem()
	{
		if (m_Category != CustomisationScreen.Customisation_Category.RIDER)
		{
			// Item branch: state first, then the preview for the matching slot and the nation
			// effect, then the level and stat text.
			m_CurrentPartState = GetStateItem(m_CurrentListItems[m_CurrentPart], null);

			if (m_HeroCustomisation != null)
			{
				if (m_Category == CustomisationScreen.Customisation_Category.SHIELD)
				{
					m_HeroCustomisation.UpdateItemShield(m_CurrentListItems[m_CurrentPart].GetCurrentShow());
				}
				else if (m_Category == CustomisationScreen.Customisation_Category.SWORD)
				{
					m_HeroCustomisation.UpdateItemWeapon(m_CurrentListItems[m_CurrentPart].GetCurrentShow());
				}
				else if (m_Category == CustomisationScreen.Customisation_Category.FLAG)
				{
					m_HeroCustomisation.UpdateItemFlag(m_CurrentListItems[m_CurrentPart].GetCurrentShow());
				}
				
				m_HeroCustomisation.ShowFxNation(m_Category, m_CurrentListItems[m_CurrentPart].m_Nation);
			}
			
			// Shows the 0-based m_UpgradeLevel as 1-based, so level 0 fills {0} with 1.
			m_LevelDisplay.Text = LocalizationManager.Instance.GetString("Item_Level").Replace("{0}",(m_CurrentListItems[m_CurrentPart].GetCurrentShow().m_UpgradeLevel+1).ToString());
			
			// Items use only the first pair. The other two are hidden and blanked so rider stats
			// do not linger after switching category.
			m_StatsIco.renderer.enabled	 = true;
			m_StatsIco2.renderer.enabled = false;
			m_StatsIco3.renderer.enabled = false;
			
			m_StatsChange2.Text	= string.Empty;
			m_StatsChange3.Text	= string.Empty;
			
			// Icon frame 0, 1 or 2 selects the weapon, shield or flag icon. The text is "+"
			// followed by the GetStatAdded value for the shown upgrade level.
			switch( m_CurrentListItems[m_CurrentPart].GetCurrentShow().m_TypeItem )
			{
				case PartItem.TYPEITEM.Weapon:
					m_StatsIco.PlayAnim(0);
					m_StatsChange.Text = "+" + m_CurrentListItems[m_CurrentPart].GetStatAdded(m_CurrentListItems[m_CurrentPart].GetCurrentShow().m_UpgradeLevel).ToString();
					break;
				case PartItem.TYPEITEM.Shield:
					m_StatsIco.PlayAnim(1);
					m_StatsChange.Text = "+" + m_CurrentListItems[m_CurrentPart].GetStatAdded(m_CurrentListItems[m_CurrentPart].GetCurrentShow().m_UpgradeLevel).ToString();
					break;
				case PartItem.TYPEITEM.Flag:
					m_StatsIco.PlayAnim(2);
					m_StatsChange.Text = "+" + m_CurrentListItems[m_CurrentPart].GetStatAdded(m_CurrentListItems[m_CurrentPart].GetCurrentShow().m_UpgradeLevel).ToString();
					break;
			}
		}
		else
		{
			// Rider branch: reads the hero reference at the index and generates base stats for it
			// and the current hero, so GetStateItem can compare nations. It then asks
			// GetObjectHeroCustomisation to update the 3D hero.
			m_CurrentInfoStatPlayer = InfoStatPlayer.ReadStats(CurrentUserManager.Instance.m_RefCurrentHero[m_CurrentPart]);
			m_CurrentInfoStatPlayer.GenerateBaseStat();
			CurrentUserManager.Instance.CurrentHero.GenerateBaseStat();

			m_CurrentPartState = GetStateItem(null, m_CurrentInfoStatPlayer);
				
			//Update on 3D
			CurrentUserManager.Instance.GetObjectHeroCustomisation(m_CurrentInfoStatPlayer, null);

			//Update IHM
			m_StatsIco.renderer.enabled = false;
			// Item-only labels are cleared. Hp goes to the second pair with icon frame 2, and Atk
			// to the third pair with frame 0.
			m_StatsChange.Text = string.Empty;
			m_LevelDisplay.Text = string.Empty;

			m_StatsIco2.renderer.enabled = true;
			m_StatsIco2.PlayAnim(2);
			
			m_StatsIco3.renderer.enabled = true;
			m_StatsIco3.PlayAnim(0);

			m_StatsChange2.Text = m_CurrentInfoStatPlayer.m_InfoStat.Hp.ToString();
			m_StatsChange3.Text = m_CurrentInfoStatPlayer.m_InfoStat.Atk.ToString();
		}


		// At most one of the three action buttons is visible, and none for EQUIPED. UPGRADE_MAX
		// keeps the upgrade button visible but disabled, with the maxed label.
		switch(m_CurrentPartState)
		{
			case PART_STATE.UNLOCK:
				m_BtnUpgrade.gameObject.SetActive(false);
				m_BtnLock.gameObject.SetActive(false);
				m_BtnUnlock.gameObject.SetActive(true);
				m_BtnUnlock.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				// For example, a cost of 500 turns the {0} slot into 500 after the coin prefix.
				m_BtnUnlock.Text = m_LocButtonUnlock.Replace("{0}", m_CurrentListItems[m_CurrentPart].GetCurrentShow().m_Cost.ToString());
				break;
				
			case PART_STATE.LOCK:
				m_BtnUpgrade.gameObject.SetActive(false);
				m_BtnLock.gameObject.SetActive(true);
				m_BtnUnlock.gameObject.SetActive(false);
				break;
				
			case PART_STATE.EQUIPED:
				m_BtnUpgrade.gameObject.SetActive(false);
				m_BtnLock.gameObject.SetActive(false);
				m_BtnUnlock.gameObject.SetActive(false);
				break;
				
			case PART_STATE.IDLE:
				m_BtnUpgrade.gameObject.SetActive(true);
				m_BtnLock.gameObject.SetActive(false);
				m_BtnUnlock.gameObject.SetActive(false);
				m_BtnUpgrade.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				m_BtnUpgrade.Text = LocalizationManager.Instance.GetString(m_LocButtonUpgrade);
				break;
				
			case PART_STATE.UPGRADE_MAX:
				m_BtnUpgrade.gameObject.SetActive(true);
				m_BtnLock.gameObject.SetActive(false);
				m_BtnUnlock.gameObject.SetActive(false);
				m_BtnUpgrade.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				m_BtnUpgrade.Text = LocalizationManager.Instance.GetString(m_LocButtonUpgradeMax);
				break;
		}
	}
	
	/// <summary>
	/// Next is disabled on the last entry and Back on the first. With 3 entries, index 2 gives 2+1
	/// &gt;= 3, which disables Next. With zero or one entry, both buttons are disabled.
	/// </summary>
	private void ValidStateButtons()
	{
		if (m_CurrentPart + 1 >= m_TotalParts)
		{
			m_BtnNext.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		else
		{
			m_BtnNext.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		
		if (m_CurrentPart <= 0)
		{
			m_BtnBack.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		else
		{
			m_BtnBack.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
	}

	private void UpdatePagination()
	{
		// For example, index 0 of 4 entries fills {0} with 1 and {1} with 4.
		m_Pagination.Text = LocalizationManager.Instance.GetString(m_LocPagination).Replace("{0}", (m_CurrentPart + 1).ToString()).Replace("{1}", m_TotalParts.ToString());
	}

	/// <summary>
	/// Precondition: the index is not on the last entry, because the incremented value indexes the
	/// list or array directly. ValidStateButtons disables Next in that case.
	/// </summary>
	public void OnBtnNext()
	{
		m_CurrentPart++;

		if (m_Category != CustomisationScreen.Customisation_Category.RIDER)
		{
			PART_STATE iCurrentState = GetStateItem(m_CurrentListItems[m_CurrentPart], null);
			// Only owned items, those in IDLE or UPGRADE_MAX, are equipped while browsing; locked
			// and unbought items are just previewed.
			if (iCurrentState == PART_STATE.IDLE || iCurrentState == PART_STATE.UPGRADE_MAX)
			{
				CurrentUserManager.Instance.Equip(m_CurrentListItems[m_CurrentPart].GetCurrentShow());
			}	
		}
		else
		{
			InfoStatPlayer iHeroInfo = InfoStatPlayer.ReadStats(CurrentUserManager.Instance.m_RefCurrentHero[m_CurrentPart]);
			iHeroInfo.GenerateBaseStat();
			// For riders, the shown rider's nation is passed to ChangeHeroInfo before the display
			// is refreshed.
			CurrentUserManager.Instance.ChangeHeroInfo(iHeroInfo.BaseStat.Nation);
		}

		// Buttons and pagination are refreshed before ShowCurrentItem, which then computes the
		// state after the equip or hero change above.
		ValidStateButtons();

		UpdatePagination();
		ShowCurrentItem();
		
		//FabricManager
		switch(m_Category)
		{
			// One equip sound per category, played after the refresh.
			case CustomisationScreen.Customisation_Category.RIDER:
				FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.btn_equip_armor);
				break;
			case CustomisationScreen.Customisation_Category.FLAG:
				FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.btn_equip_flag);
				break;
			case CustomisationScreen.Customisation_Category.SHIELD:
				FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.btn_equip_shield);
				break;
			case CustomisationScreen.Customisation_Category.SWORD:
				FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.btn_equip_sword);
				break;
		}
	}
	
	/// <summary>
	/// Mirror of OnBtnNext with the index decremented. It expects Back to be disabled on the first
	/// entry.
	/// </summary>
	public void OnBtnBack()
	{
		m_CurrentPart--;
		
		if (m_Category != CustomisationScreen.Customisation_Category.RIDER)
		{
			PART_STATE iCurrentState = GetStateItem(m_CurrentListItems[m_CurrentPart], null);
			if (iCurrentState == PART_STATE.IDLE || iCurrentState == PART_STATE.UPGRADE_MAX)
			{
				CurrentUserManager.Instance.Equip(m_CurrentListItems[m_CurrentPart].GetCurrentShow());
			}	
		}
		else
		{
			InfoStatPlayer iHeroInfo = InfoStatPlayer.ReadStats(CurrentUserManager.Instance.m_RefCurrentHero[m_CurrentPart]);
			iHeroInfo.GenerateBaseStat();
			CurrentUserManager.Instance.ChangeHeroInfo(iHeroInfo.BaseStat.Nation);
		}

		ValidStateButtons();
	
		UpdatePagination();
		ShowCurrentItem();
		
		//FabricManager
		switch(m_Category)
		{
			case CustomisationScreen.Customisation_Category.RIDER:
				FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.btn_equip_armor);
				break;
			case CustomisationScreen.Customisation_Category.FLAG:
				FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.btn_equip_flag);
				break;
			case CustomisationScreen.Customisation_Category.SHIELD:
				FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.btn_equip_shield);
				break;
			case CustomisationScreen.Customisation_Category.SWORD:
				FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.btn_equip_sword);
				break;
		}
	}
	
	/// <summary>
	/// Hands the shown entry to ShopPopup through its static fields before opening it. It passes
	/// either the part item or the rider's stats, sets the other to null, and adds the current
	/// state.
	/// </summary>
	public void OnBtnInfos()
	{
		if (m_Category != CustomisationScreen.Customisation_Category.RIDER)
		{
			ShopPopup.m_CurrentPartItem = m_CurrentListItems[m_CurrentPart].GetCurrentShow();
			ShopPopup.m_InfoStatPlayer = null;
		}
		else
		{
			ShopPopup.m_CurrentPartItem = null;
			ShopPopup.m_InfoStatPlayer = m_CurrentInfoStatPlayer;
		}
		
		ShopPopup.m_CurrentPartState = m_CurrentPartState;
		
		PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.ShopPopup);
	}
	
	public void OnBtnUnlock()
	{
		// Builds the confirm text by filling {0} with the localized item name and {1} with its
		// cost. Yes leads to OnConfirmBuyYes and No to OnConfirmBuyNo.
		PopupManager.SetInfoConfirm iPopup = new PopupManager.SetInfoConfirm(	string.Empty, LocalizationManager.Instance.GetString(m_LocValidationBuyText).Replace("{0}", LocalizationManager.Instance.GetString(m_CurrentListItems[m_CurrentPart].GetCurrentShow().m_NameDisplay)).Replace("{1}", m_CurrentListItems[m_CurrentPart].GetCurrentShow().m_Cost.ToString()),
			                                                	new Callback(OnConfirmBuyYes), new Callback(OnConfirmBuyNo),
																m_LocValidationBuyBtnYes, m_LocValidationBuyBtnNo);
		
		PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.ConfirmPopup, iPopup);
	}
	
	/// <summary>
	/// The lock button opens the code popup rather than a purchase.
	/// </summary>
	public void OnBtnLock()
	{
		PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.CodePopup);
	}



	public void OnBtnUpgrade()
	{
		// UpgradePopup reads the item from this static field, so the field is set before the popup
		// is shown.
		UpgradePopup.m_UpgradableItem = m_CurrentListItems[m_CurrentPart];
		
		PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.UpgradePopup);
		
		//FabricManager
		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.ui_dr_btn_clic);
	}
		
	public void OnConfirmBuyYes()
	{
		// BuyItem's result selects the success or the failure popup. Only on success is the list
		// reloaded, the user files saved and the buy sound played.
		bool iBuy = CurrentUserManager.Instance.BuyItem(m_CurrentListItems[m_CurrentPart].GetCurrentShow());
		
		PopupManager.SetInfoOneButton iPopup = new PopupManager.SetInfoOneButton();
		if (iBuy)
		{
			// Log at Flurry
			FlurryManager.Instance.LogEvent("Shop Purchase");
			
			iPopup.s_Title = LocalizationManager.Instance.GetString(m_LocConfirmSuccessBuyTitle);
			iPopup.s_Message = LocalizationManager.Instance.GetString(m_LocConfirmSuccessBuyText).Replace("{0}", LocalizationManager.Instance.GetString(m_CurrentListItems[m_CurrentPart].GetCurrentShow().m_NameDisplay));
			iPopup.s_TextBtn1 = m_LocConfirmSuccessBuyBtnYes;
			iPopup.s_Callback1 = null;
			
			PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.OneButtonPopup, iPopup);
			
			// Re-fetches the list and re-selects the first equipped item, which can move the index
			// away from the item just bought.
			UpdateItemPart();
			
			ProfileManager.Instance.SaveUserFiles();
			
			//FabricManager
			FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.ui_dr_btn_buy);
		}
		else
		{						
			iPopup.s_Title = LocalizationManager.Instance.GetString(m_LocConfirmFailBuyTitle);
			iPopup.s_Message = LocalizationManager.Instance.GetString(m_LocConfirmFailBuyText).Replace("{0}", LocalizationManager.Instance.GetString(m_CurrentListItems[m_CurrentPart].GetCurrentShow().m_NameDisplay));
			iPopup.s_TextBtn1 = m_LocConfirmFailBuyBtnYes;
			iPopup.s_Callback1 = null;
			
			PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.OneButtonPopup, iPopup);
		}
	}
	
	/// <summary>
	/// Declining the purchase changes nothing.
	/// </summary>
	public void OnConfirmBuyNo()
	{
	}
	
	/// <summary>
	/// Returns the state last computed by ShowCurrentItem.
	/// </summary>
	public PART_STATE GetCurrentState()
	{
		return m_CurrentPartState;
	}
	
#endregion
}
