/*
 * Shows a code-entry popup and turns a typed code into a nation unlock. Focus events hide and
 * restore the hint text, and leaving the field strips disallowed characters. Validation checks the
 * cleaned text against four configured codes. A match shows a success popup, unlocks the nation,
 * saves the user files and sends an analytics event; otherwise a failure popup is shown. Awake
 * loads the inventory from file when it is empty, and OnDestroy clears it again in that case.
 * Separate per-nation button handlers unlock a nation directly, without any code.
 */
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Code popup.
/// </summary>
public class CodePopup : BasePopup {
	private const string m_LocTitle = "PopupCode_Title";
	private const string m_LocTexte = "PopupCode_Message";
	private const string m_LocDefaultText = "PopupCode_DefaultText";
	private const string m_LocTextSuccessFire = "PopupCode_Success_Fire";
	private const string m_LocTextSuccessIce = "PopupCode_Success_Ice";
	private const string m_LocTextSuccessRock = "PopupCode_Success_Rock";
	private const string m_LocTextSuccessStorm = "PopupCode_Success_Storm";
	private const string m_LocTextFail = "PopupCode_Fail";
	private const string m_LocButtonNotif = "OK";
	public SpriteText m_Title = null;
	public SpriteText m_Text = null;
    public UITextField m_TextField = null;
	public SpriteText m_TextDescField = null;
    /// <summary>
    /// Set only by Awake, and only when this popup loaded the inventory itself, so OnDestroy clears
    /// just what this popup loaded.
    /// </summary>
    private bool m_UnloadInventory;
	
	#region MonoBehaviour

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	protected override void OnDestroy() {
		base.OnDestroy();
		// Undoes the subscription made in Awake, so the back-button handler does not keep pointing
		// at this destroyed popup.
		m_AndroidBackMethod -= ButtonCloseOnTap;
		m_Title = null;
		m_Text = null;
        m_TextField = null;
		m_TextDescField = null;
        if (m_UnloadInventory)
        {
            CurrentUserManager.Instance.ClearInventory();
        }
	}
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		m_AndroidBackMethod += ButtonCloseOnTap;
		m_Title.Text = LocalizationManager.Instance.GetString(m_LocTitle);
		m_TextDescField.Text = LocalizationManager.Instance.GetString(m_LocDefaultText);
		m_TextField.Text = string.Empty;
		m_Text.Text = LocalizationManager.Instance.GetString(m_LocTexte);

        // An empty inventory is taken to mean it is not loaded yet, so it is read from file for
        // the life of the popup and the flag is raised.
        if (CurrentUserManager.Instance.Inventory.Count == 0)
        {
            m_UnloadInventory = true;
            ProfileManager.Instance.LoadDataFromFile(ProfileManager.UserFiles.Inventory);
        }
	}
	
	#endregion // MonoBehaviour

	#region UITextField
	/// <summary>
	/// Raises the focus text field event.
	/// </summary>
	void OnFocus_TextField()
	{
		// The hint is hidden only while the field is still empty, so text the user has typed is
		// never covered.
		if (m_TextField.Text == string.Empty)
		{
			m_TextDescField.Hide(true);
		}
	}
	
	/// <summary>
	/// Raises the focu lost text field event.
	/// </summary>
	void OnFocus_LostTextField()
	{
		// Keeps only ASCII letters, digits, spaces and hyphens; the hyphen is literal because it
		// ends the class. For example "ab#c-1 !" becomes "abc-1 " here and "abc-1" after the trim
		// below.
		m_TextField.Text = Regex.Replace(m_TextField.Text, "[^a-zA-Z0-9 -]", string.Empty);
		m_TextField.Text = m_TextField.Text.Trim();
		// The hint comes back only when nothing is left after cleanup, for example when the field
		// held only "##".
		if (m_TextField.Text == string.Empty)
		{
			m_TextDescField.Hide(false);
		}
	}
	#endregion //UITextField
	
	#region inputs
	/// <summary>
	/// Raises the button close on tap event.
	/// </summary>
	public void ButtonCloseOnTap() {
		HidePopup();
		PlayBackButtonSfx();
	}

	public void ButtonValidationOnTap() {
		bool success = false;
		string str = string.Empty;

		GlobalStat.NATION nation = GlobalStat.NATION.None;

		// The comparison is exact and case-sensitive against the configured codes, and the first
		// match wins, in the order Fire, Storm, Ice, Rock.
		if (m_TextField.Text == ApplicationConfig.m_CODE_FireDragon) {
			success = true;
			str = LocalizationManager.Instance.GetString(m_LocTextSuccessFire);
			nation = GlobalStat.NATION.Fire;
		}else if (m_TextField.Text == ApplicationConfig.m_CODE_StormDragon) {
			success = true;
			str = LocalizationManager.Instance.GetString(m_LocTextSuccessStorm);
			nation = GlobalStat.NATION.Storm;
		}else if (m_TextField.Text == ApplicationConfig.m_CODE_IceDragon) 
        {
			success = true;
			str = LocalizationManager.Instance.GetString(m_LocTextSuccessIce);
			nation = GlobalStat.NATION.Ice;
		}else if (m_TextField.Text == ApplicationConfig.m_CODE_RockDragon) {
			success = true;
			str = LocalizationManager.Instance.GetString(m_LocTextSuccessRock);
			nation = GlobalStat.NATION.Rock;
		}

        // The success popup is shown before the unlock and save. The analytics event carries the
        // entered code under the key "1".
        if (success) {
            PopupManager.SetInfoOneButton setInfos = new PopupManager.SetInfoOneButton(string.Empty, str, null, m_LocButtonNotif);
            PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.OneButtonPopup, setInfos);

            CurrentUserManager.Instance.UnlockNation(nation);
            ProfileManager.Instance.SaveUserFiles(); //Sauvegarde des donn√©es user.

            System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
            dic.Add("1", m_TextField.Text);
            FlurryManager.Instance.SendEventWithPAram("Code Entry", dic);
        }else {
            PopupManager.SetInfoOneButton setInfos = new PopupManager.SetInfoOneButton(string.Empty, LocalizationManager.Instance.GetString(m_LocTextFail), null, m_LocButtonNotif);
            PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.OneButtonPopup, setInfos);
        }
        
        // Runs in both branches, so this popup closes whether the code matched or not, leaving
        // only the result popup.
        HidePopup();
		PlayButtonSfx();
	}

	/// <summary>
	/// Shows the same success popup, unlock and save as a matched Storm code, but needs no code and
	/// sends no analytics event.
	/// </summary>
	public void ButtonStormOnTap() {
		HidePopup();
		PlayButtonSfx();
		
		PopupManager.SetInfoOneButton setInfos = new PopupManager.SetInfoOneButton(string.Empty, LocalizationManager.Instance.GetString(m_LocTextSuccessStorm), null, m_LocButtonNotif);
		PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.OneButtonPopup, setInfos);
		
		CurrentUserManager.Instance.UnlockNation(GlobalStat.NATION.Storm);
		ProfileManager.Instance.SaveUserFiles(); //Sauvegarde des donnn√©es user.
	}

	/// <summary>
	/// Does the same as ButtonStormOnTap, but for the Rock nation.
	/// </summary>
	public void ButtonRockOnTap() {
		HidePopup();
		PlayButtonSfx();
		
		PopupManager.SetInfoOneButton setInfos = new PopupManager.SetInfoOneButton(string.Empty, LocalizationManager.Instance.GetString(m_LocTextSuccessRock), null, m_LocButtonNotif);
		PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.OneButtonPopup, setInfos);
		
		CurrentUserManager.Instance.UnlockNation(GlobalStat.NATION.Rock);
		ProfileManager.Instance.SaveUserFiles(); //Sauvegarde des donnn√©es user.
	}
	
	/// <summary>
	/// Does the same as ButtonStormOnTap, but for the Ice nation.
	/// </summary>
	public void ButtonIceOnTap() {
		HidePopup();
		PlayButtonSfx();
		
		PopupManager.SetInfoOneButton setInfos = new PopupManager.SetInfoOneButton(string.Empty, LocalizationManager.Instance.GetString(m_LocTextSuccessIce), null, m_LocButtonNotif);
		PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.OneButtonPopup, setInfos);
		
		CurrentUserManager.Instance.UnlockNation(GlobalStat.NATION.Ice);
		ProfileManager.Instance.SaveUserFiles(); //Sauvegarde des donnn√©es user.
	}
	
	/// <summary>
	/// Does the same as ButtonStormOnTap, but for the Fire nation.
	/// </summary>
	public void ButtonFireOnTap() {
		HidePopup();
		PlayButtonSfx();
		
		PopupManager.SetInfoOneButton setInfos = new PopupManager.SetInfoOneButton(string.Empty, LocalizationManager.Instance.GetString(m_LocTextSuccessFire), null, m_LocButtonNotif);
		PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.OneButtonPopup, setInfos);
		
		CurrentUserManager.Instance.UnlockNation(GlobalStat.NATION.Fire);
		ProfileManager.Instance.SaveUserFiles(); //Sauvegarde des donnn√©es user.
	}
	#endregion //inputs
}
