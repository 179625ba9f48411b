using UnityEngine;

/// <summary>
/// Base of the game's managers. Subclasses override Awake and OnDestroy and call the base first
/// (ComboManager calls it last); nothing is shared yet.
/// </summary>
public class BaseManager : MonoBehaviour
{
	protected virtual void Awake()
	{
	}

	protected virtual void OnDestroy()
	{
	}
}
