using UnityEngine;

/// <summary>
/// Object kept by PoolManager: OnPool when it goes into the pool, OnUnpool when it is handed out.
/// </summary>
public abstract class AbstractPoolObject : MonoBehaviour
{
	protected virtual void OnDestroy()
	{
	}

	public abstract void OnPool();

	public abstract void OnUnpool();
}
