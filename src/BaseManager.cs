using UnityEngine;

/// <summary>
/// Base of the game's managers: Awake and OnDestroy are virtual so that each manager can override
/// them; the base itself does nothing.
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
