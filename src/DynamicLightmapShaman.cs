using UnityEngine;

/// <summary>
/// Relights one dynamic object: loads the lightmap of its slot for a scene and ambiance, from the
/// same Resources folder as LightmapsManager.
/// </summary>
public class DynamicLightmapShaman : MonoBehaviour
{
	// Lightmap slot of this object (the N of LightmapFar-N / LightmapNear-N).
	public int m_LightmapIndex;
	public LightmapData m_LightmapData;

	/// <summary>
	/// False when the near or far texture is missing.
	/// </summary>
	public bool LoadLightmapData(string i_SceneName, ApplicationConfig.LIGHTMAP_AMBIANCE i_Ambiance)
	{
		string l_Path = "Lightmaps/" + i_SceneName + "/" + i_Ambiance;
		m_LightmapData = new LightmapData();
		m_LightmapData.lightmapFar = Resources.Load(l_Path + "/LightmapFar-" + m_LightmapIndex) as Texture2D;
		m_LightmapData.lightmapNear = Resources.Load(l_Path + "/LightmapNear-" + m_LightmapIndex) as Texture2D;
		return m_LightmapData.lightmapFar != null && m_LightmapData.lightmapNear != null;
	}
}
