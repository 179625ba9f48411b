/*
 * Main-menu idle state that adds nothing to the base State behaviour.
 */
using UnityEngine;


public class PlayerMainMenuIdle : State
{
	
	public PlayerMainMenuIdle()
	{
	}
	
}
