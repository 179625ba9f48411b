/*
 * On the first touch that begins, loads the "ApplicationLauncher" scene once; when destroyed, it
 * sets SingleManagerValidator.m_IgnoreLevelWasLoaded.
 */
using UnityEngine;

public class DebuggerScreen : MonoBehaviour
{
	protected bool m_Loaded = false;


	void Update ()
	{
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				// Guards against more touches requesting the load again before the scene changes.
				if(m_Loaded == false)
				{
					Application.LoadLevel ("ApplicationLauncher");
					m_Loaded = true;
				}
			}
		}
	}

	void OnDestroy ()
	{
		SingleManagerValidator.m_IgnoreLevelWasLoaded = true;
	}
}
