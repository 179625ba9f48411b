using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that lays the track: a first spline at this object, then one random section after
/// the other, each turned from the last by up to m_MaxSectionTurn degrees.
/// </summary>
public class EnvironmentManager : MonoBehaviour
{
	static EnvironmentManager m_Instance;
	public static EnvironmentManager Instance { get { return m_Instance; } }

	// Light-probe anchor shared by every skinned mesh of the level.
	public Transform mLightProbeAnchor;

	public float m_MaxSectionTurn = 30f;

	private List<Spline> m_Splines = new List<Spline>();

	public Spline FirstSpline
	{
		get { return m_Splines[0]; }
	}

	/// <summary>
	/// Lays the first spline and one section ahead, as no section is generated on the first
	/// spline.
	/// </summary>
	void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this;
		}

		AddSpline(transform.position, transform.rotation);
		GenerateRandomEnvironment();
	}

	void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	public bool IsFirstSpline(Spline i_Spline)
	{
		return i_Spline == m_Splines[0];
	}

	/// <summary>
	/// Appends a section at the end of the last spline.
	/// </summary>
	public void GenerateRandomEnvironment()
	{
		Spline l_Last = m_Splines[m_Splines.Count - 1];
		Vector3 l_Euler = l_Last.transform.rotation.eulerAngles;
		l_Euler.y += Random.Range(-m_MaxSectionTurn, m_MaxSectionTurn);
		l_Last.m_Next = AddSpline(l_Last.GetPoint(l_Last.m_Length), Quaternion.Euler(l_Euler));
	}

	Spline AddSpline(Vector3 i_Position, Quaternion i_Rotation)
	{
		Spline l_Spline = new GameObject("Spline").AddComponent<Spline>();
		l_Spline.transform.position = i_Position;
		l_Spline.transform.rotation = i_Rotation;
		m_Splines.Add(l_Spline);
		return l_Spline;
	}
}
