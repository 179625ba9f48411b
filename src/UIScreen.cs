using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Full-screen screen that answers the Android back key: the screen on top runs
/// m_AndroidBackMethod when input is unlocked and no popup is open (a popup takes the key then).
/// </summary>
public class UIScreen : BaseScreen
{
	// Live UIScreens in the order they woke; the last one is on top.
	static List<UIScreen> s_Screens = new List<UIScreen>();

	protected Callback m_AndroidBackMethod;

	protected override void Awake()
	{
		base.Awake();
		s_Screens.Add(this);
	}

	protected override void OnDestroy()
	{
		s_Screens.Remove(this);
		base.OnDestroy();
	}

	protected override void Update()
	{
		base.Update();
		if (Input.GetKeyDown(KeyCode.Escape) && m_AndroidBackMethod != null && s_Screens[s_Screens.Count - 1] == this &&
			!ApplicationManager.Instance.IsLockScreen && (PopupManager.Instance == null || !PopupManager.Instance.IsPopupOpen))
		{
			m_AndroidBackMethod();
		}
	}
}
