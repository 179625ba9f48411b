using UnityEngine;

/// <summary>
/// Samples the frame rate every half second of real time and keeps the last three samples.
/// </summary>
public class CalculateFPS : MonoBehaviour
{
	// Newest first; 0 = not yet sampled.
	public float[] lastThreeFps = new float[3];
	public float averagefps;

	const float m_SampleInterval = 0.5f;
	float m_SampleStart;
	int m_Frames;

	void Start()
	{
		Reset();
	}

	void Update()
	{
		m_Frames++;
		float l_Elapsed = Time.realtimeSinceStartup - m_SampleStart;
		if (l_Elapsed < m_SampleInterval)
		{
			return;
		}
		lastThreeFps[2] = lastThreeFps[1];
		lastThreeFps[1] = lastThreeFps[0];
		lastThreeFps[0] = m_Frames / l_Elapsed;
		// Average of the samples taken since the last Reset.
		float l_Sum = 0;
		int l_Count = 0;
		foreach (float l_Fps in lastThreeFps)
		{
			if (l_Fps != 0)
			{
				l_Sum += l_Fps;
				l_Count++;
			}
		}
		averagefps = l_Sum / l_Count;
		m_Frames = 0;
		m_SampleStart = Time.realtimeSinceStartup;
	}

	public void Reset()
	{
		lastThreeFps = new float[3];
		averagefps = 0;
		m_Frames = 0;
		m_SampleStart = Time.realtimeSinceStartup;
	}
}
