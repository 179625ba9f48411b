using UnityEngine;

/// <summary>
/// In-house layout of a UI object and the sheets below it, laid out for one camera.
/// </summary>
public class StyleSheet : MonoBehaviour
{
	public Camera m_Camera;

	public void SetCameraRecursivly(Camera i_Camera)
	{
		m_Camera = i_Camera;
		ResetStyleSheet(true);
	}

	/// <summary>
	/// Recursive: hands this sheet's camera to every sheet below it. Otherwise it does nothing.
	/// </summary>
	public void ResetStyleSheet(bool i_Recursive)
	{
		if (i_Recursive)
		{
			foreach (StyleSheet l_Child in gameObject.GetComponentsInChildren<StyleSheet>())
			{
				l_Child.m_Camera = m_Camera;
			}
		}
	}
}
