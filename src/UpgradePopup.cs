/*
 * Compares an item's current upgrade level with the next one and lets the player buy the next one.
 * Callers set the static m_UpgradableItem before the popup starts, because Start reads it to fill
 * the two displays and the price. Unlock closes this popup and opens a confirm popup. Its yes
 * callback buys the next level, saves on success and reports the result in a one-button popup.
 */
using UnityEngine;

/// <summary>
/// Upgrade popup.
/// </summary>
public class UpgradePopup : BasePopup {
	public SpriteText m_TitleText = null;
	/// <summary>
	/// Static so it can be set before the popup exists. It must not be null when Start runs, and
	/// OnDestroy clears it so a later popup cannot reuse it.
	/// </summary>
	public static UpgradableItem m_UpgradableItem = null;
	public UpgradeDisplay m_CurrentUpgradeDisplay = null;
	public UpgradeDisplay m_NextUpgradeDisplay = null;
	public UIButton m_BtnBuy = null;
	private PartItem m_CurrentUpgrade;
	private PartItem m_BuyableUpgrade;
	
	#region MonoBehaviour
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	protected override void OnDestroy() {
		base.OnDestroy();
		m_AndroidBackMethod -= ButtonCancelOnTap;
		m_UpgradableItem = null;
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start() {
		base.Start();
		m_AndroidBackMethod += ButtonCancelOnTap;
		
		InitInfos();
	}
	
	/// <summary>
	/// States the out enter.
	/// </summary>
	protected override void StateOutEnter() {
		base.StateOutEnter();
		Destroy(this.gameObject);
	}
	#endregion // MonoBehaviour
	
	/// <summary>
	/// Inits the infos.
	/// </summary>
	void InitInfos() {
		m_CurrentUpgrade = m_UpgradableItem.GetPartItem(m_UpgradableItem.GetCurrentUpgrade());
		// The next level is always the current level plus 1. For example, at level 2 the popup
		// shows part 2 as current and part 3 as buyable, with their stats.
		m_BuyableUpgrade = m_UpgradableItem.GetPartItem(m_UpgradableItem.GetCurrentUpgrade() + 1);
		
		m_CurrentUpgradeDisplay.InitUpgrade(m_CurrentUpgrade, m_UpgradableItem.GetStatAdded(m_UpgradableItem.GetCurrentUpgrade()));
		m_NextUpgradeDisplay.InitUpgrade(m_BuyableUpgrade, m_UpgradableItem.GetStatAdded(m_UpgradableItem.GetCurrentUpgrade()+1));
		
		// The button text is ApplicationConfig.m_Coin followed directly by the next level's cost.
		m_BtnBuy.Text = ApplicationConfig.m_Coin + string.Empty + m_BuyableUpgrade.m_Cost;
		m_TitleText.Text = LocalizationManager.Instance.GetString("Popup_Upgrade_Title");
	}

	#region inputs
	/// <summary>
	/// Raises the button cancel on tap event.
	/// </summary>
	public void ButtonCancelOnTap() {
		HidePopup();
		PlayButtonSfx();
	}
	
	/// <summary>
	/// Raises the button unlock event.
	/// </summary>
	public void OnBtnUnlock() {
		HidePopup();
		
		// The name and cost are inserted by plain text replacement of "{0}" and "{1}", not by
		// string.Format.
		PopupManager.SetInfoConfirm setInfos = new PopupManager.SetInfoConfirm(string.Empty, 
			LocalizationManager.Instance.GetString(ItemPartDisplay.m_LocValidationBuyText).Replace(
				"{0}", LocalizationManager.Instance.GetString(m_BuyableUpgrade.m_NameDisplay)).Replace(
				"{1}", m_BuyableUpgrade.m_Cost.ToString()), 
			OnConfirmBuyYes, OnConfirmBuyNo, 
			ItemPartDisplay.m_LocValidationBuyBtnYes, ItemPartDisplay.m_LocValidationBuyBtnNo);
		PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.ConfirmPopup, setInfos);
		
		PlayButtonSfx();
	}

	/// <summary>
	/// Raises the confirm buy yes event.
	/// </summary>
	public void OnConfirmBuyYes() {
		// The result of BuyItem picks the message. User files are saved and the buy sound is
		// played only when the purchase succeeded.
		bool success = CurrentUserManager.Instance.BuyItem(m_BuyableUpgrade);
		
		PopupManager.SetInfoOneButton newSetInfos = new PopupManager.SetInfoOneButton();
		if (success) {
			newSetInfos.s_Title = LocalizationManager.Instance .GetString(ItemPartDisplay.m_LocConfirmSuccessBuyTitle);
			newSetInfos.s_Message = LocalizationManager.Instance.GetString(ItemPartDisplay.m_LocConfirmSuccessBuyText).Replace("{0}", LocalizationManager.Instance.GetString(m_BuyableUpgrade.m_NameDisplay));
			newSetInfos.s_TextBtn1 = ItemPartDisplay.m_LocConfirmSuccessBuyBtnYes;
			newSetInfos.s_Callback1 = null;
			
			PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.OneButtonPopup, newSetInfos);
			
			ProfileManager.Instance.SaveUserFiles();
			FabricManagerExt.Instance.PlaySFX_2D( FabricManagerExt.SoundEvent.ui_dr_btn_buy );
		} else {
			newSetInfos.s_Title = LocalizationManager.Instance.GetString(ItemPartDisplay.m_LocConfirmFailBuyTitle);
			newSetInfos.s_Message = LocalizationManager.Instance.GetString(ItemPartDisplay.m_LocConfirmFailBuyText).Replace("{0}", LocalizationManager.Instance.GetString(m_BuyableUpgrade.m_NameDisplay));
			newSetInfos.s_TextBtn1 = ItemPartDisplay.m_LocConfirmFailBuyBtnYes;
			newSetInfos.s_Callback1 = null;
			
			PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.OneButtonPopup, newSetInfos);
		}
	}

	/// <summary>
	/// Raises the confirm buy no event.
	/// </summary>
	public void OnConfirmBuyNo() {
	}
	#endregion //inputs
}
