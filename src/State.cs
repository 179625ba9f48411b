/*
 * Base state: Enter enables the component and stamps Time.time, Exit disables it, and
 * TimeSinceEnter counts from that stamp.
 */
using UnityEngine;


public class State : MonoBehaviour
{
	[HideInInspector]
	public float m_EnterTime = float.PositiveInfinity;
	
	public State()
	{
	}
	
	protected virtual void Start()
	{

	}

	public float TimeSinceEnter 
	{
		get { return Time.time - m_EnterTime; }
	}
	
	// default enter/exit
	public virtual void Enter()
	{
		enabled = true;
		m_EnterTime = Time.time;
	}
	
	public virtual void Exit()
	{
		// Negative infinity makes TimeSinceEnter read positive infinity after exit.
		m_EnterTime = float.NegativeInfinity;
		enabled = false;
	}
}
