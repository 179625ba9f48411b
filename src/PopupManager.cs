using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that opens popups from their prefabs (category Popups, named after the POPUP value)
/// and keeps the open ones as a stack, the newest on top. A popup leaves it when it is destroyed.
/// </summary>
public class PopupManager : MonoBehaviour
{
	#region SetInfo
	/// <summary>
	/// What ShowGenericPopup hands to the new popup's SetInfoPopup; each popup casts it to its kind.
	/// </summary>
	public class SetInfoPopup
	{
		public string s_Title;
		public string s_Message;
	}

	public class SetInfoOneButton : SetInfoPopup
	{
		public Callback s_Callback1;
		public string s_TextBtn1;

		public SetInfoOneButton()
		{
		}

		public SetInfoOneButton(string i_Title, string i_Message, Callback i_Callback1, string i_TextBtn1)
		{
			s_Title = i_Title;
			s_Message = i_Message;
			s_Callback1 = i_Callback1;
			s_TextBtn1 = i_TextBtn1;
		}
	}

	public class SetInfoTwoButton : SetInfoOneButton
	{
		public Callback s_Callback2;
		public string s_TextBtn2;
	}

	public class SetInfoThreeButton : SetInfoTwoButton
	{
		public Callback s_Callback3;
		public string s_TextBtn3;
	}

	/// <summary>
	/// The two button labels are not kept: ConfirmPopup never shows them.
	/// </summary>
	public class SetInfoConfirm : SetInfoPopup
	{
		public Callback s_CallBackYes;
		public Callback s_CallBackNo;

		public SetInfoConfirm(string i_Title, string i_Message, Callback i_Yes, Callback i_No, string i_TextYes, string i_TextNo)
		{
			s_Title = i_Title;
			s_Message = i_Message;
			s_CallBackYes = i_Yes;
			s_CallBackNo = i_No;
		}
	}

	public class SetInfoProgress : SetInfoPopup
	{
		public CallbackReturn<float> s_Callback;
		public Callback s_CallbackEnd;
	}
	#endregion

	private const string m_FolderPopup = "Popups";

	/// <summary>
	/// Raised when the stack goes from empty to one popup, and from one popup to empty.
	/// </summary>
	public static event Callback FirstPopupOpen;
	public static event Callback LastPopupClose;

	static PopupManager m_Instance;
	public static PopupManager Instance { get { return m_Instance; } }

	List<BasePopup> m_Popups = new List<BasePopup>();

	public bool IsPopupOpen
	{
		get { return m_Popups.Count > 0; }
	}

	public BasePopup TopPopup
	{
		get { return IsPopupOpen ? m_Popups[m_Popups.Count - 1] : null; }
	}

	void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this;
		}
	}

	void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	public void ShowPopup(ApplicationConfig.POPUP i_Popup)
	{
		ShowPopup(i_Popup, null);
	}

	/// <summary>
	/// i_OnLoaded gets the new popup once it is made and on top.
	/// </summary>
	public void ShowPopup(ApplicationConfig.POPUP i_Popup, Callback<BasePopup> i_OnLoaded)
	{
		Data.Load(m_FolderPopup, i_Popup.ToString(), typeof(GameObject), (i_Id, i_Prefab) => OnPopupLoaded(i_Prefab, i_OnLoaded));
	}

	public void ShowGenericPopup(ApplicationConfig.POPUP i_Popup, SetInfoPopup i_Info)
	{
		ShowPopup(i_Popup, l_Popup => l_Popup.SetInfoPopup(i_Info));
	}

	/// <summary>
	/// Called by BasePopup when it is destroyed; a popup not on the stack is ignored.
	/// </summary>
	public void ClosePopup(BasePopup i_Popup)
	{
		if (m_Popups.Remove(i_Popup) && m_Popups.Count == 0 && LastPopupClose != null)
		{
			LastPopupClose();
		}
	}

	/// <summary>
	/// The popup goes on the Popup layer (PreProcess applies it) and on top of the stack.
	/// </summary>
	void OnPopupLoaded(Object i_Prefab, Callback<BasePopup> i_OnLoaded)
	{
		BasePopup l_Popup = (Instantiate(i_Prefab) as GameObject).GetComponent<BasePopup>();
		l_Popup.SetLayerScreen(ApplicationConfig.LAYER.Popup.ToString());
		m_Popups.Add(l_Popup);
		if (m_Popups.Count == 1 && FirstPopupOpen != null)
		{
			FirstPopupOpen();
		}
		if (i_OnLoaded != null)
		{
			i_OnLoaded(l_Popup);
		}
	}
}
