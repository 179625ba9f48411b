/*
 * Waits for the main OBB expansion file before moving on. Awake reads the expansion path. If the
 * OBB is already present, Start loads "ApplicationLauncher" at once; otherwise it starts a fetch.
 * Update then polls every half second and loads the launcher once the file appears. m_Skipping
 * stops polling after the load request, and m_Error, when true, stops both fetching and polling.
 */
using UnityEngine;

public class OBBDownloadScreen : AbstractScreen
{
	float m_CheckTimer;
	bool m_Skipping;
	bool m_Error;
	string m_ExpPath;
	
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}
	[ContextMenu("Update")]
	protected override void Awake ()
	{
		base.Awake();
		m_CheckTimer = 0;
		m_Skipping = false;
		m_Error = false;
		m_ExpPath = GooglePlayDownloader.GetExpansionFilePath();
	}
	protected override void Start ()
	{
		base.Start();
		if(GooglePlayDownloader.GetMainOBBPath(m_ExpPath) != null)
		{
			DisableDownloadScreen();
		}

		if(m_Skipping == false)
		{
			m_CheckTimer = 0;
			if(m_Error == false)
			{
				GooglePlayDownloader.FetchOBB();
			}
		}
	}
	
	protected void DisableDownloadScreen()
	{
		//Desactivar el downloader
		Application.LoadLevel("ApplicationLauncher");
		m_Skipping = true;
	}
	protected override void Update()
	{
		base.Update();
		if(m_Error)
		{
			return;	
		}
		
		if(m_Skipping == false)
		{		
			m_CheckTimer += Time.deltaTime;
			// Time.deltaTime accumulates, so the path is checked about twice per second regardless
			// of frame rate.
			if(m_CheckTimer >= 0.5f)
			{
				m_CheckTimer = 0;
				if(GooglePlayDownloader.GetMainOBBPath(m_ExpPath) != null)
				{
					DisableDownloadScreen();
					m_Skipping = true;
				}
			}
		}		
	}
}
