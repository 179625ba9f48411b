using UnityEngine;

/// <summary>
/// A straight section of track, m_Length world units from this object's position along its
/// forward. m_Next is the section that follows it.
/// </summary>
public class Spline : MonoBehaviour
{
	public float m_Length = 100f;

	[HideInInspector]
	public Spline m_Next;

	public Vector3 GetPoint(float i_Distance)
	{
		return transform.position + transform.forward * i_Distance;
	}
}
