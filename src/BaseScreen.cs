/*
 * Extends AbstractScreen with a camera lookup and neighbour-screen registration. Awake finds the
 * camera at "Camera/Camera" if none is assigned. Start forces the Hud layer and registers
 * m_NeighbourScreenList with ScreenManager, and OnDestroy removes both the list and the camera
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

public  class BaseScreen : AbstractScreen
{
	public List<ApplicationConfig.SCREEN> m_NeighbourScreenList = new List<ApplicationConfig.SCREEN>();

	
	protected override void Awake ()
	{
		base.Awake();
		if ( mCamera == null )
		{
			// Requires a child path "Camera/Camera" when mCamera is unassigned; FindChild
			// returning null would make GetComponent throw.
			mCamera = transform.FindChild("Camera/Camera").GetComponent<Camera>();
		}
	}

    protected override void Start()
    {
        // Overwrites any layer stored earlier through SetLayerScreen, so the first PreProcess
        // applies the Hud layer.
        m_Layer = LayerMask.NameToLayer(ApplicationConfig.LAYER.Hud.ToString());	
        if(ScreenManager.Instance != null)
        {
            ScreenManager.Instance.RegisterScreensToLoad(m_NeighbourScreenList);
        }
        base.Start();
    }

	protected override void OnDestroy()
	{
		if (UIManager.instance != null)
		{
			UIManager.instance.RemoveCamera (ref mCamera);
		}
        if (ScreenManager.Instance != null)
		{
		    ScreenManager.Instance.UnregisterScreensToLoad(m_NeighbourScreenList);
        }
		base.OnDestroy();
	}

	public virtual void UnlockScreen ()
	{
	}
}
