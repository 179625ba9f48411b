/*
 * Each ChangeRotation call sets the object's local z rotation to a random angle between
 * -m_RotationRange and m_RotationRange.
 */
using UnityEngine;

public class RandomRotation : MonoBehaviour 
{
    public float m_RotationRange;

	public void ChangeRotation()
    {
        gameObject.transform.localRotation = Quaternion.Euler( new Vector3( 0.0f , 0.0f , Random.Range( -m_RotationRange , m_RotationRange ) ) );
	}
}
