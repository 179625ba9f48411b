using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State machine whose ids are the values of an enum. Each id's State component on this object is
/// found by type name: the shortest name that starts with the script prefix and ends with the
/// enum name (Player + Hurt gives PlayerHurt, MenuIdle gives PlayerMainMenuIdle); an id with no
/// such component has no script. The bound enum names are animator parameters, 1 for the current
/// state and 0 for the others.
/// </summary>
public class CharacterStateMachine : AbstractGameObject
{
	private class Transition
	{
		public int m_From;
		public int m_To;
		public CallbackReturn<bool> m_Condition;
	}

	protected List<Animator> m_Animator;

	private Type m_StateType;
	private string m_ScriptPrefix = string.Empty;
	private int m_CurrentState = -1;
	private State m_CurrentScript;
	private List<Enum> m_AnimatorStates = new List<Enum>();
	private List<Transition> m_Transitions = new List<Transition>();

	#region Unity
	protected virtual void Awake()
	{
		m_Animator = new List<Animator>();
	}

	protected virtual void Start()
	{
	}

	/// <summary>
	/// The first transition out of the current state whose condition holds is taken.
	/// </summary>
	protected virtual void Update()
	{
		foreach (Transition l_Transition in m_Transitions)
		{
			if (l_Transition.m_From == m_CurrentState && l_Transition.m_Condition())
			{
				SetState(l_Transition.m_To, false);
				return;
			}
		}
	}

	protected virtual void OnDestroy()
	{
	}
	#endregion

	#region States
	protected virtual void OnStateChange(int i_From, int i_To)
	{
	}

	protected int GetCurrentState()
	{
		return m_CurrentState;
	}

	protected void SetScriptPrefix(string i_Prefix)
	{
		m_ScriptPrefix = i_Prefix;
	}

	protected void BindAnimatorParametersToStates(Enum[] i_States)
	{
		m_AnimatorStates.AddRange(i_States);
	}

	protected void AddTransition(Enum i_From, Enum i_To, CallbackReturn<bool> i_Condition)
	{
		m_Transitions.Add(new Transition { m_From = StateId(i_From), m_To = StateId(i_To), m_Condition = i_Condition });
	}

	protected void SetDefaultState(Enum i_State)
	{
		SetState(StateId(i_State), false);
	}

	/// <summary>
	/// Exits the current state's script and enters the new one's. The same state is entered again
	/// only when forced.
	/// </summary>
	protected void SetState(int i_State, bool i_Force)
	{
		if (i_State == m_CurrentState && !i_Force)
		{
			return;
		}

		int l_From = m_CurrentState;
		if (m_CurrentScript != null)
		{
			m_CurrentScript.Exit();
		}

		m_CurrentState = i_State;
		m_CurrentScript = GetStateScript(i_State);
		if (m_CurrentScript != null)
		{
			m_CurrentScript.Enter();
		}

		foreach (Enum l_State in m_AnimatorStates)
		{
			AnimatorsSetFloat(l_State.ToString(), Convert.ToInt32(l_State) == i_State ? 1f : 0f);
		}

		OnStateChange(l_From, i_State);
	}

	protected void AnimatorsSetFloat(string i_Name, float i_Value)
	{
		foreach (Animator l_Animator in m_Animator)
		{
			l_Animator.SetFloat(i_Name, i_Value);
		}
	}

	// Keeps the enum type, which names the ids.
	private int StateId(Enum i_State)
	{
		m_StateType = i_State.GetType();
		return Convert.ToInt32(i_State);
	}

	private State GetStateScript(int i_State)
	{
		string l_Name = Enum.GetName(m_StateType, i_State);
		State l_Found = null;
		foreach (State l_Script in gameObject.GetComponentsInChildren<State>())
		{
			string l_Type = l_Script.GetType().Name;
			if (l_Script.gameObject == gameObject && l_Type.StartsWith(m_ScriptPrefix) && l_Type.EndsWith(l_Name)
				&& (l_Found == null || l_Type.Length < l_Found.GetType().Name.Length))
			{
				l_Found = l_Script;
			}
		}
		return l_Found;
	}
	#endregion
}
