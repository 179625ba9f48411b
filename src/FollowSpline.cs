using UnityEngine;

/// <summary>
/// Moves this object along the track at MoveSpeed world units a second, from the first spline of
/// EnvironmentManager on to each next one, facing the way of the spline.
/// </summary>
public class FollowSpline : MonoBehaviour
{
	// Speed a run starts at.
	public float mMoveSpeed;
	// Turn that counts as a full turn of the mount; 0 leaves it unturned.
	public float mMaxTurnAngle;

	private float m_MoveSpeed;
	private float m_CurrentMoveDist;
	private float m_DistOnSpline;
	private float m_TurnAngle;
	private Spline m_CurrentSpline;

	public float MoveSpeed
	{
		get { return m_MoveSpeed; }
		set { m_MoveSpeed = value; }
	}

	// Distance moved this frame.
	public float CurrentMoveDist
	{
		get { return m_CurrentMoveDist; }
	}

	public Spline CurrentSpline
	{
		get { return m_CurrentSpline; }
	}

	public float NormalizedPosOnSpline
	{
		get { return m_DistOnSpline / m_CurrentSpline.m_Length; }
	}

	public float MaxTurnAngle
	{
		get { return mMaxTurnAngle; }
	}

	// Signed yaw, in degrees, from the way faced last frame to the way of the spline.
	public float TurnAngle
	{
		get { return m_TurnAngle; }
	}

	private void Start()
	{
		Restart();
	}

	private void Update()
	{
		m_CurrentMoveDist = m_MoveSpeed * Time.deltaTime;
		m_DistOnSpline += m_CurrentMoveDist;

		// Past the end, the rest is carried onto the next spline.
		if (m_DistOnSpline > m_CurrentSpline.m_Length && m_CurrentSpline.m_Next != null)
		{
			m_DistOnSpline -= m_CurrentSpline.m_Length;
			m_CurrentSpline = m_CurrentSpline.m_Next;
		}

		m_TurnAngle = m_CurrentSpline.transform.rotation.eulerAngles.y - transform.rotation.eulerAngles.y;
		transform.position = m_CurrentSpline.GetPoint(m_DistOnSpline);
		transform.rotation = m_CurrentSpline.transform.rotation;
	}

	/// <summary>
	/// Back to the start of the first spline at the starting speed.
	/// </summary>
	public void Restart()
	{
		m_CurrentSpline = EnvironmentManager.Instance.FirstSpline;
		m_DistOnSpline = 0f;
		m_MoveSpeed = mMoveSpeed;
	}
}
