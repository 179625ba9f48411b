using UnityEngine;

/// <summary>
/// Singleton holding the device quality picked by the benchmark and the shader LOD.
/// </summary>
public class QualityManager : MonoBehaviour
{
	public enum CPUQualitySet
	{
		lowQuality = 0,
		mediumQuality = 1,
		highQuality = 2
	}

	public enum GPUQualitySet
	{
		lowQuality = 0,
		mediumQuality = 1,
		highQuality = 2
	}

	static QualityManager m_Instance;
	public static QualityManager Instance { get { return m_Instance; } }

	// Benchmark time in milliseconds.
	public float TimeProcess { get; set; }
	public CPUQualitySet CurrentCPUQuality { get; set; }
	public GPUQualitySet CurrentGPUQuality { get; set; }
	public int ShaderLevel { get; private set; }

	void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this;
		}
	}

	void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	/// <summary>
	/// Low, medium and high GPU quality give 100, 200 and 300.
	/// </summary>
	public void SetShaderLevel()
	{
		SetShaderLevel(((int)CurrentGPUQuality + 1) * 100);
	}

	public void SetShaderLevel(int i_Level)
	{
		ShaderLevel = i_Level;
	}
}
