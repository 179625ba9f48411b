// Stand-in for the EZ GUI UI kit (outside code), written from its callers: a button.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public enum CONTROL_STATE
	{
		NORMAL = 0,
		OVER = 1,
		ACTIVE = 2,
		DISABLED = 3
	}

	// Wired in the editor in the real kit; here by prefab views or UIManager.AddAction.
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke;
	// Passed to a handler that takes one parameter (set by UIManager.AddAction).
	public string m_Argument;

	public string Text { get; set; } = "";

	public CONTROL_STATE controlState { get; private set; }

	public void SetControlState(CONTROL_STATE i_State)
	{
		controlState = i_State;
	}

	// A tap on the button: calls its handler unless it is disabled or the input is locked.
	public void Tap()
	{
		if (controlState != CONTROL_STATE.DISABLED)
			UIManager.Invoke(scriptWithMethodToInvoke, methodToInvoke, m_Argument);
	}
}
