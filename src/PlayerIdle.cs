/*
 * Idle state with only the base State enter and exit behaviour.
 */
using UnityEngine;


public class PlayerIdle : State
{
	
	public PlayerIdle()
	{
	}
}
