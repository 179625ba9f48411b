using UnityEngine;

/// <summary>
/// In-game object that InputDetectionManager can test against slashes and taps. A plain object
/// only takes the hits; the objects that react override the handlers.
/// </summary>
public abstract class AbstractGameObject : MonoBehaviour
{
	// Edge of the cube around PositionCollision used for the hit tests.
	public float m_CollisionSize;

	public Vector3 PositionCollision
	{
		get { return transform.position; }
	}

	public virtual void HandleTrailHit(int i_Damage)
	{
	}

	public virtual void HandleTapHit(int i_Damage)
	{
	}
}
