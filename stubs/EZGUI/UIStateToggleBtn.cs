// Stand-in for the EZ GUI UI kit (outside code), written from its callers: a button cycling through states.
using UnityEngine;

public class UIStateToggleBtn : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke;
	public int m_StateCount = 2;

	public int StateNum { get; private set; }

	public void SetToggleState(int i_State)
	{
		StateNum = i_State;
	}

	// A tap moves to the next state, then calls the handler unless the input is locked.
	public void Tap()
	{
		StateNum = (StateNum + 1) % m_StateCount;
		UIManager.Invoke(scriptWithMethodToInvoke, methodToInvoke, null);
	}
}
