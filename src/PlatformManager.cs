/*
 * A singleton that sets landscape-left autorotation and background pausing at Awake. It reports
 * the pointer position and a popup flag to other code.
 */
using UnityEngine;

public class PlatformManager : MonoBehaviour 
{

    private Vector3 mMousePos;
    public bool mButtonDown;
	public bool mPopupOpen;

	#region Instancing

	public static PlatformManager Instance{ get{ return mInstance;}}

	private static PlatformManager mInstance;

	public void OnDestroy()
	{
		mInstance = null;
	}
	
	private void Start()
	{
			
	}
	
	private void Awake()
	{
		if( mInstance == null )
		{
			mInstance = this;
		}
		else
		{
			
		}
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToLandscapeLeft = true;

		Application.runInBackground = false;
		
		mButtonDown = false;
		mPopupOpen = false;
	}
	
	#endregion
	
	
	public Vector3 GetMousePosition()
	{
		mMousePos = Input.mousePosition;
		// When a touch is present, the first touch's position replaces the mouse position.
		if(Input.touchCount>0){
			mMousePos =Input.touches[0].position;
		}
		return mMousePos;
		
	}
	
	public bool PopupOpen()
	{
		return mPopupOpen;
	}
	
		
}
