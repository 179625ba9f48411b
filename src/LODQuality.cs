using UnityEngine;

/// <summary>
/// Level of detail of one object (a shader LOD value, 300 = full detail).
/// </summary>
public class LODQuality : MonoBehaviour
{
	public int m_CurrentLOD = 300;

	public void SetLOD(int i_LOD)
	{
		m_CurrentLOD = i_LOD;
	}
}
