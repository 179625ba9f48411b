using UnityEngine;

/// <summary>
/// On the hero and dragon prefabs: loads the model given by path and name under this object and
/// keeps its animator.
/// </summary>
public class HeroCustom : MonoBehaviour
{
	public Animator m_CurrentAnimator;

	private GameObject m_Mesh;
	private Callback m_OnMeshSet;

	/// <summary>
	/// Replaces the current model with the one at i_Path/i_Name, then calls i_OnDone. A model that
	/// can't be found leaves none, and i_OnDone is still called.
	/// </summary>
	public void SetMeshHero(string i_Path, string i_Name, Callback i_OnDone)
	{
		m_OnMeshSet = i_OnDone;
		Data.Load(i_Path, i_Name, typeof(GameObject), OnMeshLoaded);
	}

	private void OnMeshLoaded(string i_Id, Object i_ObjectLoaded)
	{
		if (m_Mesh != null)
		{
			Destroy(m_Mesh);
		}

		if (i_ObjectLoaded != null)
		{
			m_Mesh = Instantiate(i_ObjectLoaded) as GameObject;
			m_Mesh.transform.parent = this.transform;
			m_Mesh.transform.localPosition = Vector3.zero;
			m_CurrentAnimator = m_Mesh.GetComponentInChildren<Animator>();
		}

		if (m_OnMeshSet != null)
		{
			m_OnMeshSet();
		}
	}

	/// <summary>
	/// Menu idle pose: pose 0 of the model's animator.
	/// </summary>
	public void SetMenuAnim()
	{
		if (m_CurrentAnimator != null)
		{
			m_CurrentAnimator.SetFloat("MenuPose", 0f);
		}
	}

	/// <summary>
	/// Menu pose showing the sword: pose 1.
	/// </summary>
	public void SetMenuAnimSword()
	{
		if (m_CurrentAnimator != null)
		{
			m_CurrentAnimator.SetFloat("MenuPose", 1f);
		}
	}

	/// <summary>
	/// Menu pose showing the shield: pose 2.
	/// </summary>
	public void SetMenuAnimShield()
	{
		if (m_CurrentAnimator != null)
		{
			m_CurrentAnimator.SetFloat("MenuPose", 2f);
		}
	}

	/// <summary>
	/// Menu pose showing the flag: pose 3.
	/// </summary>
	public void SetMenuAnimFlag()
	{
		if (m_CurrentAnimator != null)
		{
			m_CurrentAnimator.SetFloat("MenuPose", 3f);
		}
	}
}
