/*
 * Pages through a set of tutorial prefabs, showing one at a time inside this screen's content.
 * Each page is built by instantiating a popup prefab and changing it to display inline. Its
 * BasePopup component is disabled, its background and close button are hidden, and its style sheet
 * is bound to this screen's camera. Back and Next move the page index, set which buttons are
 * usable and rebuild the page. The background static screen is loaded in Awake and hidden in
 * OnDestroy.
 */
using UnityEngine;

/// <summary>
/// Help screen.
/// </summary>
public class HelpScreen : UIScreen
{
	public SpriteText m_Title = null;
	public GameObject[] m_TutorialPrefabs = null;
	public UIButton m_BtnBack = null;
	public UIButton m_BtnNext = null;
	public Camera m_Camera = null;
	private GameObject m_CurrentHelp = null;
	/// <summary>
	/// Index into m_TutorialPrefabs. It stays within 0 to Length-1 only because the Back and Next
	/// buttons are disabled at the ends.
	/// </summary>
	private int m_CurrentID = 0;
	private string m_LocTitleHelpPopup = "Help_Title";
	
	#region MonoBehaviour
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		ApplicationManager.Instance.HideStaticScreen(ApplicationConfig.SCREEN.BackgroundScreen);
		m_AndroidBackMethod -= Back_OnClick;
		m_Title = null;
	}
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake()
	{	
		base.Awake();
		m_AndroidBackMethod += Back_OnClick;
		m_Title.Text = LocalizationManager.Instance.GetString(m_LocTitleHelpPopup);
		ApplicationManager.Instance.LoadStaticScreen(ApplicationConfig.SCREEN.BackgroundScreen, null);
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		m_CurrentID = 0;
		// Only Back is set here; Next keeps the state it has in the scene until the first page
		// change.
		m_BtnBack.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		ChangeCurrentHelp(m_CurrentID);
	}
	
	/// <summary>
	/// Changes the current help.
	/// </summary>
	/// <param name="i_Index">I index.</param>
	private void ChangeCurrentHelp(int i_Index)
	{
		// The old page is destroyed first, so only one tutorial instance ever sits under mContent.
		if(m_CurrentHelp != null)
		{
			Destroy(m_CurrentHelp);
			m_CurrentHelp = null;
		}
		
		m_CurrentHelp = Instantiate(m_TutorialPrefabs[i_Index]) as GameObject;	
		m_CurrentHelp.transform.parent = mContent;
		m_CurrentHelp.transform.localPosition = Vector3.zero;
		AbstractPopup.SetLayerRecursively(m_CurrentHelp, LayerMask.NameToLayer("Hud"));
		// The prefab is disabled right after Instantiate, so the prefab's own popup logic does not
		// drive this inline copy.
		m_CurrentHelp.GetComponent<BasePopup>().enabled = false;
		// Each prefab must contain these exact child paths. Otherwise Find returns null and the
		// next member access throws.
		m_CurrentHelp.transform.Find("Content/BG").gameObject.SetActive(false);
		m_CurrentHelp.transform.Find("Content/BG").transform.Rotate(Vector3.up*90);
		m_CurrentHelp.transform.Find("Content/BG").transform.position = Vector3.zero;
		m_CurrentHelp.transform.Find("Content/Panel/Button_Close").gameObject.SetActive(false);
		m_CurrentHelp.transform.Find("Content/Panel/Button_Close").transform.position = Vector3.zero;
		
		
		m_CurrentHelp.transform.Find("Content/Panel").transform.localPosition = Vector3.zero;
		// The panel's style sheet is pointed at this screen's camera and then reset, so its layout
		// is recomputed for that camera.
		m_CurrentHelp.transform.Find("Content/Panel").GetComponent<StyleSheet>().SetCameraRecursivly(m_Camera);
		m_CurrentHelp.transform.Find("Content/Panel").GetComponent<StyleSheet>().ResetStyleSheet(true);
	}
	#endregion //MonoBehaviour
	
	#region inputs
	/// <summary>
	/// Back_s the on click.
	/// </summary>
	public void Back_OnClick()
	{
		ApplicationManager.Instance.LoadPreviousScreen();
		PlayBackButtonSfx();
	}
	
	/// <summary>
	/// Raises the button back event.
	/// </summary>
	public void OnBtnBack()
	{
		m_CurrentID--;
		// With 3 prefabs, going back from index 1 to 0 disables Back and enables Next, since 0 <
		// 2.
		if(m_CurrentID > 0)
		{
			m_BtnBack.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		else
		{
			m_BtnBack.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		
		if(m_CurrentID < m_TutorialPrefabs.Length - 1)
		{
			m_BtnNext.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		else
		{
			m_BtnNext.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}		
		
		ChangeCurrentHelp(m_CurrentID);
		FabricManagerExt.Instance.PlaySFX_2D( FabricManagerExt.SoundEvent.ui_dr_page );
	}
	
	/// <summary>
	/// Raises the button next event.
	/// </summary>
	public void OnBtnNext()
	{
		m_CurrentID++;
		if(m_CurrentID > 0)
		{
			m_BtnBack.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		else
		{
			m_BtnBack.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		
		// With 3 prefabs, going from index 1 to 2 gives 2 < 2 as false, so Next is disabled while
		// Back stays enabled.
		if(m_CurrentID < m_TutorialPrefabs.Length - 1)
		{
			m_BtnNext.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		else
		{
			m_BtnNext.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}		
		
		ChangeCurrentHelp(m_CurrentID);
		FabricManagerExt.Instance.PlaySFX_2D( FabricManagerExt.SoundEvent.ui_dr_page );
	}
	#endregion //inputs
}
