using UnityEngine;


/// <summary>
/// All its behaviour comes from RandomAnimState, whose code lies outside these files.
/// </summary>
public class PlayerSpawn : RandomAnimState
{
	
	public PlayerSpawn()
	{
	}
}
