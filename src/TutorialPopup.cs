/*
 * Pauses the game by setting Time.timeScale to 0 in Awake and restores it to 1 in OnDestroy. Title
 * and message are localized from keys set on the component. When m_ChangeTextPC is set, the PC
 * message key replaces the default message.
 */
using UnityEngine;

/// <summary>
/// Tutorial popup.
/// </summary>
public class TutorialPopup : BasePopup {
	public SpriteText m_Title = null;
	public SpriteText m_Message = null;
	public bool m_ChangeTextPC = false;
	public string m_LocTitle = string.Empty;
	public string m_LocMessage = string.Empty;
	public string m_LocMessage_PC = string.Empty;
	
	#region MonoBehaviour
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	protected override void OnDestroy() {
		base.OnDestroy();
		Time.timeScale = 1f;
		m_AndroidBackMethod -= Back_OnClick;
		m_Title = null;
		m_Message = null;
	}
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		// Only OnDestroy sets the time scale back to 1, so the game stays paused until this object
		// is destroyed.
		Time.timeScale = 0f;
		m_AndroidBackMethod += Back_OnClick;
		m_Title.Text = LocalizationManager.Instance.GetString(m_LocTitle);
		
		m_Message.Text = LocalizationManager.Instance.GetString(m_LocMessage);
		// The default message is always set first and is then overwritten by the PC variant when
		// the flag is set.
		if( m_ChangeTextPC )
			m_Message.Text = LocalizationManager.Instance.GetString(m_LocMessage_PC);
	}
	#endregion //MonoBehaviour
	
	#region inputs
	/// <summary>
	/// Raises the button back event.
	/// </summary>
	public void Back_OnClick() {
		HidePopup();
		PlayBackButtonSfx();
	}
	#endregion //inputs
}
