using UnityEngine;

/// <summary>
/// Moves a button of an AbstractMoveButtonScreen in and out: each askTransition moves it the
/// other way over m_Duration seconds (out = m_OutOffset from where the prefab puts it), then
/// tells the screen through RegisterTransitionDone. It starts out and registers itself on wake.
/// </summary>
public class StyleSheetMover : MonoBehaviour
{
	public Vector3 m_OutOffset;
	public float m_Duration = 0.3f;

	AbstractMoveButtonScreen m_Screen;
	Vector3 m_InPosition;
	bool m_In;
	float m_Time = -1f;

	void Awake()
	{
		m_InPosition = transform.localPosition;
		transform.localPosition = m_InPosition + m_OutOffset;
		for (Transform l_Node = transform; m_Screen == null; l_Node = l_Node.parent)
		{
			m_Screen = l_Node.GetComponent<AbstractMoveButtonScreen>();
		}
		m_Screen.RegisterButton(this);
	}

	public void askTransition()
	{
		m_In = !m_In;
		m_Time = 0f;
	}

	void Update()
	{
		if (m_Time < 0f)
		{
			return;
		}
		m_Time += Time.deltaTime;
		float l_Out = Mathf.Lerp(m_In ? 1f : 0f, m_In ? 0f : 1f, m_Time / m_Duration);
		transform.localPosition = m_InPosition + m_OutOffset * l_Out;
		if (m_Time >= m_Duration)
		{
			m_Time = -1f;
			m_Screen.RegisterTransitionDone();
		}
	}
}
