using System.Collections.Generic;

/// <summary>
/// Int-keyed states, each with LOAD (enter), UPDATE (per frame) and UNLOAD (exit) callbacks.
/// There is no current state until the first SetState.
/// </summary>
public class StateMachine
{
	public enum CallbackType
	{
		LOAD,
		UPDATE,
		UNLOAD
	}

	private Dictionary<int, Callback[]> m_States = new Dictionary<int, Callback[]>();
	private Callback[] m_Current;

	public void AddState(int i_State)
	{
		m_States[i_State] = new Callback[3];
	}

	public void AddCallback(int i_State, CallbackType i_Type, Callback i_Callback)
	{
		m_States[i_State][(int)i_Type] += i_Callback;
	}

	/// <summary>
	/// Runs UNLOAD of the old state, then LOAD of the new one. The new state is current before its
	/// LOAD runs, so LOAD may itself change state.
	/// </summary>
	public void SetState(int i_State)
	{
		Run(CallbackType.UNLOAD);
		m_Current = m_States[i_State];
		Run(CallbackType.LOAD);
	}

	public void OnUpdate()
	{
		Run(CallbackType.UPDATE);
	}

	private void Run(CallbackType i_Type)
	{
		if (m_Current != null && m_Current[(int)i_Type] != null)
		{
			m_Current[(int)i_Type]();
		}
	}
}
