using UnityEngine;


/// <summary>
/// All its behaviour comes from RandomAnimState.
/// </summary>
public class PlayerSpawn : RandomAnimState
{
	
	public PlayerSpawn()
	{
	}
}
