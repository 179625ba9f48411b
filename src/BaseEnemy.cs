using UnityEngine;

/// <summary>
/// An enemy in play. Its Inactive state calls Despawn.
/// </summary>
public class BaseEnemy : MonoBehaviour
{
	/// <summary>
	/// Takes the enemy out of play by deactivating its object.
	/// </summary>
	public void Despawn()
	{
		gameObject.SetActive(false);
	}
}
