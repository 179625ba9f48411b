/// <summary>
/// Shop popup.
/// </summary>
public class ShopPopup : BasePopup {
	/// <summary>
	/// These statics are set by the caller before the popup is shown and are read once in Start. A
	/// non-null m_CurrentPartItem takes priority; otherwise m_InfoStatPlayer must be set. Only
	/// m_CurrentPartItem is reset on destroy.
	/// </summary>
	public static PartItem m_CurrentPartItem = null;
	public static InfoStatPlayer m_InfoStatPlayer = null;
	public static ItemPartDisplay.PART_STATE m_CurrentPartState;
	public SpriteText m_NameText = null;
	public SpriteText m_DescriptionText = null;
	
	#region MonoBehaviour
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	protected override void OnDestroy() {
		base.OnDestroy();
		m_AndroidBackMethod -= ButtonCancelOnTap;
		m_NameText = null;
		m_DescriptionText = null;
		m_CurrentPartItem = null;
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
		// Destroyed on leaving, so each showing is a new instance that reads the static fields
		// again.
		Destroy(this.gameObject);
	}
	#endregion // MonoBehaviour
	
	/// <summary>
	/// Inits the infos.
	/// </summary>
	void InitInfos() {
		if (m_CurrentPartItem != null) {
			m_NameText.Text = LocalizationManager.Instance.GetString(m_CurrentPartItem.m_NameDisplay);
			m_DescriptionText.Text = LocalizationManager.Instance.GetString(m_CurrentPartItem.m_DescDisplay);
		} else {
			m_NameText.Text = LocalizationManager.Instance.GetString(m_InfoStatPlayer.m_NameDisplay);
			m_DescriptionText.Text = LocalizationManager.Instance.GetString(m_InfoStatPlayer.m_DescDisplay);
		}
	}
	
	#region inputs
	/// <summary>
	/// Raises the button cancel on tap event.
	/// </summary>
	public void ButtonCancelOnTap() {
		HidePopup();
		PlayButtonSfx();
	}
	#endregion //inputs
}
