using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApplicationManager : MonoBehaviour 
{
	public class StaticScreen
	{
		public 	BaseScreen			m_Screen;
		public 	Callback<BaseScreen> 	m_Callbackreturn;
		public 	int					m_RequestQty;

		public StaticScreen( BaseScreen i_ScreenScript, Callback<BaseScreen> i_CallbackReturn )
		{
			m_Screen = 			i_ScreenScript;
			m_Callbackreturn =	i_CallbackReturn;
			// Counts the request that created this entry.
			m_RequestQty = 1;
		}
	}

	//Screens dictionary that should be loded in the proper scene
	Dictionary<ApplicationConfig.SCREEN, ApplicationConfig.SCENE> m_ListScreens;

	//The default screen scene, critical for first testing
	public 	ApplicationConfig.SCENE 				m_DefaultSceneScreen;

	//Dictionary of static Screen active in the game 
	Dictionary<ApplicationConfig.SCREEN, StaticScreen> 	m_ListStaticScreens;

	public 	ApplicationConfig.SCREEN 				m_LoadingScreen;

	//Screen Manager should show at start
	public 	ApplicationConfig.SCREEN 				m_FirstScreen;
		
	//Next screen to be loaded
	ApplicationConfig.SCREEN						m_NextScreenToShow = ApplicationConfig.SCREEN.None;

	//Level to be loaded
	string											m_LevelToLoad = string.Empty;
	
	//Path of the current screen, used to go back in the game easly
	[HideInInspector]
	public List<ApplicationConfig.SCREEN> 			m_ScreenPath = new List<ApplicationConfig.SCREEN>();
	
	//Check if is show the loading screen
	bool											m_ShowLoading;
	
	//Check if is it lcked, input system
	bool											m_IsLock = true;
	
	//Control screen that is currently being loaded
	ApplicationConfig.SCREEN 						m_CurrentScreen;
	
	GameObject 										m_CurrentScreenObject;
	
	//Async operation
	AsyncOperation 									m_Async = null;
	
	public bool 									IsLockScreen
	{
		get { return m_IsLock; }
	}

	[HideInInspector]
	public float									m_ScreenWidth;
	[HideInInspector]
	public float									m_ScreenHeight;	
	
	public TextAsset[]								m_PreloadedFont;

	//Managers
	public 	UIManager 								m_LockUIManager;

	int												LightProbesNeeded = 0;
		
	static ApplicationManager						s_Instance;
	public static ApplicationManager Instance
	{
		get { return s_Instance; }
	}
	
	static ApplicationConfig.ApplicationData		m_ApplicationData;
	public static ApplicationConfig.ApplicationData ApplicationData
	{
		get { return m_ApplicationData; }
	}
	
	public bool GoingToLevel
	{
		// True only when a level name is set and no screen is pending, i.e. between LoadLevel and
		// the next LoadScreen.
		get { return !(m_LevelToLoad == string.Empty || m_NextScreenToShow != ApplicationConfig.SCREEN.None); }
	}
	
	public AsyncOperation Async
	{
		get
		{
		    return m_Async;
		}
	}
	
	void Awake( )
	{
		m_ScreenWidth = Screen.width;
		m_ScreenHeight = Screen.height;
        Application.targetFrameRate = 60;
	
		DontDestroyOnLoad( gameObject );
		
		if( s_Instance == null )
		{
			s_Instance = this;
		}
		else
		{
			Destroy( gameObject );	
			return;
		}
		
		m_ApplicationData = ApplicationConfig.ApplicationData.LoadBuildbotConfig();
		
		m_ListStaticScreens = new Dictionary<ApplicationConfig.SCREEN, StaticScreen>();
	
		//Set the list of screens
		SetScreens();

		if( m_PreloadedFont != null )
		{		
			foreach( var lFontTtf in m_PreloadedFont )
			{
				FontStore.GetFont( lFontTtf );
			}
		}
		
		// -1 is SleepTimeout.NeverSleep, so the device screen stays on.
		Screen.sleepTimeout = -1;
		LoadScreen( m_FirstScreen ) ;
	}
	
	void OnDestroy( )
	{
		if( s_Instance == this )
			s_Instance = null;
	}

	void OnApplicationPause(bool ab_Paused)
	{
		if(!ab_Paused)
		{
			// On resume, each skinned mesh's vertex, colour and UV arrays are written back to
			// themselves so Unity uploads the mesh data again.
			Object[] objs = FindObjectsOfType(typeof(SkinnedMeshRenderer));
			foreach(var obj in objs)
			{
				var renderer = obj as SkinnedMeshRenderer;
				renderer.sharedMesh.vertices = renderer.sharedMesh.vertices;
				renderer.sharedMesh.colors = renderer.sharedMesh.colors;
				renderer.sharedMesh.colors32 = renderer.sharedMesh.colors32;
				renderer.sharedMesh.uv = renderer.sharedMesh.uv;
			}
		}
	}
	
	//Set the list of screens
	public void SetScreens()
	{
		//Create a dictionary that is empty
		m_ListScreens = new Dictionary<ApplicationConfig.SCREEN, ApplicationConfig.SCENE>();
		
		m_DefaultSceneScreen = ApplicationConfig.SCENE.UIMainScreen;
	}
	
	//Load Screen
	public void LoadScreen( ApplicationConfig.SCREEN i_Screen )
	{
		LoadScreen( i_Screen, false );
	}
	
	public void LoadScreen( ApplicationConfig.SCREEN i_Screen, bool i_ShowLoading )
	{
		m_ShowLoading = i_ShowLoading;
		m_NextScreenToShow = i_Screen;
 
		//Reset m_LevelToLoad
		m_LevelToLoad = string.Empty;

		LockScreen();

		TransitionManager.Instance.StartTransitionIn( OnChangeScreenTransitionInDone );
	}
	
	//Load Scene
	public void LoadLevel( string i_Level )
	{
		LoadLevel( i_Level, true );
	}
	
	public void LoadLevel( string i_Level, bool i_ShowLoading )
	{
		m_ShowLoading = i_ShowLoading;
		m_NextScreenToShow = ApplicationConfig.SCREEN.None;
		m_LevelToLoad = i_Level;

        LockScreen();

        if (i_ShowLoading)
        {
            TransitionManager.Instance.StartTransitionIn(OnChangeScreenTransitionInDone);
        }
        else
        {
            OnChangeScreenTransitionInDone();
        }
	}
	
	/// <summary>
	/// A level loaded without a loading screen and with no screen pending only needs the closing
	/// transition. Otherwise the flow re-enters OnChangeScreenTransitionInDone, which now finds the
	/// matching scene loaded and instantiates the screen prefab.
	/// </summary>
	void OnLevelWasLoaded( int level )
	{
		m_CurrentScreenObject = null;
		
		//if is load a scene with no screen, need to do something different
		if( ( m_NextScreenToShow 			== 	ApplicationConfig.SCREEN.None ) &&
			( m_LevelToLoad 				!= 	string.Empty ) && 
			( !m_ShowLoading ) )
		{
			m_IsLock = true;
            TransitionManager.Instance.StartTransitionOut( UnlockScreen );
		}
		else
		{
			OnChangeScreenTransitionInDone();
		}
		
		PoolManager.Instance.ClearPool();
		
		// Static screens were scene objects and died with the old scene, so their entries and
		// request counts are dropped too.
		if( m_ListStaticScreens != null )
			m_ListStaticScreens.Clear();
		
	System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}

	#region Show and Load Screens
	/// <summary>
	/// If the needed scene is already active, only the prefab is loaded. Otherwise the scene is
	/// loaded and OnLevelWasLoaded calls back into this method.
	/// </summary>
	void OnChangeScreenTransitionInDone()
	{
		if(m_ShowLoading )
		{
			var lLoadingLevel = GetNeededScene( m_LoadingScreen );
			if( lLoadingLevel.ToString() == 
				Application.loadedLevelName )
			{
				Data.Load( "Screens", m_LoadingScreen.ToString(), typeof( GameObject ), OnScreenLoaded, string.Empty, false );		
			}
			else
			{
				StartCoroutine( LoadSceneAsync( lLoadingLevel.ToString() ) );
			}
		}
		else if( m_NextScreenToShow != ApplicationConfig.SCREEN.None )
		{
			var lScreenLevel = GetNeededScene( m_NextScreenToShow );
			if( lScreenLevel.ToString() == 
				Application.loadedLevelName )
			{
				Data.Load( "Screens", m_NextScreenToShow.ToString(), typeof( GameObject ), OnScreenLoaded, string.Empty, false );		
			}
			else
			{
				StartCoroutine( LoadSceneAsync( lScreenLevel.ToString() ) );
			}
		}
		else
		{
			StartCoroutine( LoadSceneAsync( m_LevelToLoad ) );
		}
	}
	
	void OnScreenLoaded( string i_Token, Object i_Screen )
	{
		//if is the first screen or the loading screen we dont want to save it on path
		if( ( m_CurrentScreen != ApplicationConfig.SCREEN.None ) && 
			( m_CurrentScreen != ApplicationConfig.SCREEN.LoadingScreen ) )
		{
			UpdateScreenPath( m_CurrentScreen, m_NextScreenToShow );
		}

		
		if( m_CurrentScreenObject != null )
		{
			Destroy( m_CurrentScreenObject );
		}
		
		m_CurrentScreenObject = Instantiate( i_Screen ) as GameObject;

		//This must to be before Unlock because of Loading Screen
		m_IsLock = true;

        TransitionManager.Instance.StartTransitionOut(UnlockScreen);
		
		BaseScreen lScreenScript = m_CurrentScreenObject.GetComponent< BaseScreen >();
		if( lScreenScript != null )
		{
			lScreenScript.UnlockScreen();
		}
		
		// While the loading screen is up, m_NextScreenToShow is kept so that OnLoadingScreenEnd
		// can run the transition again and load the real target.
		if( m_ShowLoading )
		{
			m_CurrentScreenObject.GetComponent< LoadingScreen >().SetEndindCallback( OnLoadingScreenEnd );
		}
		else
		{
			m_CurrentScreen = m_NextScreenToShow;
			m_NextScreenToShow = ApplicationConfig.SCREEN.None;
		}	
	}
	
	void OnLoadingScreenEnd()
	{	
		// Clearing the flag first makes the next OnChangeScreenTransitionInDone load
		// m_NextScreenToShow or m_LevelToLoad instead of the loading screen again.
		m_ShowLoading = false;
		
		LockScreen();
		
		TransitionManager.Instance.StartTransitionIn( OnChangeScreenTransitionInDone );
	}
	#endregion
	
	#region Loader coroutines
	ApplicationConfig.SCENE GetNeededScene( ApplicationConfig.SCREEN i_ScreenID )
	{
		ApplicationConfig.SCENE lReturn;
		// SetScreens leaves this map empty, so every screen resolves to m_DefaultSceneScreen.
		if( !m_ListScreens.TryGetValue( i_ScreenID, out lReturn ) )
		{
			//Por enquanto case não ache retorna a scene padrão
			lReturn = m_DefaultSceneScreen;
		}
		
		return lReturn;
	}
	
    IEnumerator LoadSceneAsync( string i_SceneToLoad )
    {
		//Destroy the current screen if there is one, to free memory
		if( m_CurrentScreenObject != null )
		{
			Destroy( m_CurrentScreenObject );
			m_CurrentScreenObject = null;
		}
		
        // m_Async is non-null only while a scene load is running, so callers can poll its
        // progress.
        m_Async = Application.LoadLevelAsync( i_SceneToLoad );
         
		yield return m_Async;
         
        m_Async = null;
    }
    #endregion

    /// <summary>
    /// Entering a screen already in the path truncates it from that screen on. Example: [A,B,C]
    /// entering B gives [A]. Entering a new screen appends the one being left, which makes
    /// LoadPreviousScreen pop the last entry.
    /// </summary>
    public void UpdateScreenPath( ApplicationConfig.SCREEN i_LeavingScreen, ApplicationConfig.SCREEN i_EnteringScreen )
    {
        //Check if it is already in array
        //if yes, removes all elements after
        //if no, adds to the array
        if (m_ScreenPath.Contains(i_EnteringScreen))
        {
            //Index of element that should be removed from
            int lFixedIndex = m_ScreenPath.IndexOf(i_EnteringScreen);

            //Remove all elements after that
            for (int i = m_ScreenPath.Count - 1; i >= lFixedIndex; i--)
            {
                m_ScreenPath.RemoveAt(i);
            }
        }
        else
        {
            if (i_LeavingScreen != i_EnteringScreen)
            {
                m_ScreenPath.Add(i_LeavingScreen);
            }
        }
    }

	public ApplicationConfig.SCREEN CurrentScreen
    {
        get { return m_CurrentScreen; }
    }

    public void LoadPreviousScreen()
    {
		LoadPreviousScreen( false );
    }

	public void LoadPreviousScreen( bool i_LoadingScreen )
	{
		if( m_ScreenPath.Count == 0 )
			return;
		
		LoadScreen( m_ScreenPath[ m_ScreenPath.Count - 1 ], i_LoadingScreen );
	}

	public void LockScreen()
	{
		if( ( m_LockUIManager ) && ( !m_LockUIManager.IsInputLocked() ) )
		{
			m_LockUIManager.LockInput();
		}
	}
	
	public void UnlockScreen()
	{
		if( ( m_LockUIManager ) && ( m_LockUIManager.IsInputLocked() ) )
		{
			m_LockUIManager.UnlockInput();
		}
	
		foreach( StaticScreen lScreen in m_ListStaticScreens.Values )
		{
			// A screen still loading is unlocked by InstantiateStaticScreen.
			if( lScreen.m_Screen != null )
				lScreen.m_Screen.UnlockScreen();
		}
		
		m_IsLock = false;
	}
	
	public void ForceUnlockScreen()
	{
		if( m_LockUIManager )
		{
			// Unlocks repeatedly until input reports unlocked. Unlike UnlockScreen, it leaves
			// m_IsLock and the static screens untouched.
			while( m_LockUIManager.IsInputLocked() )
			{
				m_LockUIManager.UnlockInput();
			}
		}
	}
	
	#region Static Screens functions
	/// <summary>
	/// Static screens are shared. The first request creates the entry with no screen yet and starts
	/// an async load. Later requests only raise the count and are called back at once with the
	/// stored screen, or with the others once it has loaded.
	/// </summary>
	public void LoadStaticScreen( ApplicationConfig.SCREEN i_Screen, Callback<BaseScreen> i_Callback = null )
	{
		//Esse if é para diminuir o número de prefab carregado de npc que são iguais e de outros static screens
		if( !m_ListStaticScreens.ContainsKey( i_Screen ) )
		{
			StaticScreen lStaticScreen = new StaticScreen( null, i_Callback );
			m_ListStaticScreens.Add( i_Screen, lStaticScreen );
			// The key travels as its int value in the token and is parsed back in
			// InstantiateStaticScreen.
			Data.Load( "Screens", i_Screen.ToString(), typeof( GameObject ), InstantiateStaticScreen, ( ( int )i_Screen ).ToString(), false );
		}
		else
		{
			m_ListStaticScreens[ i_Screen ].m_RequestQty++;
			if (i_Callback != null)
			{
				if( m_ListStaticScreens[ i_Screen ].m_Screen != null )
					i_Callback( m_ListStaticScreens[ i_Screen ].m_Screen );
				else
					m_ListStaticScreens[ i_Screen ].m_Callbackreturn += i_Callback;
			}
		}
	}
	
	public void HideStaticScreen( ApplicationConfig.SCREEN i_Screen )
	{
		if( m_ListStaticScreens.ContainsKey( i_Screen ) )
		{
			StaticScreen lStaticScreen = m_ListStaticScreens[ i_Screen ];
			// The screen is destroyed only when the last requester hides it.
			if( --lStaticScreen.m_RequestQty <= 0 )
			{
				// A screen still loading is not made; InstantiateStaticScreen finds no entry.
				if( lStaticScreen.m_Screen != null )
					Destroy( m_ListStaticScreens[ i_Screen ].m_Screen.gameObject );
				m_ListStaticScreens.Remove( i_Screen );
			}
		}
	}
	
	public BaseScreen GetStaticScreen( ApplicationConfig.SCREEN i_Screen )
	{
		if( m_ListStaticScreens.ContainsKey( i_Screen ) )
		{
			return m_ListStaticScreens[ i_Screen ].m_Screen;
		}
		return null;
	}
	
	void InstantiateStaticScreen( string i_Id, Object i_Object ) 
	{ 
		ApplicationConfig.SCREEN lKey = ( ApplicationConfig.SCREEN )( int.Parse( i_Id ) );
		// The entry was hidden or dropped by a level change while loading, or another load already
		// filled it: the screen is not made.
		if( !m_ListStaticScreens.ContainsKey( lKey ) || m_ListStaticScreens[ lKey ].m_Screen != null )
			return;
		BaseScreen lSreen = ( Instantiate( i_Object ) as GameObject ).GetComponent< BaseScreen >();
		
		m_ListStaticScreens[ lKey ].m_Screen = lSreen;
		
		if( m_ListStaticScreens[ lKey ].m_Callbackreturn != null )
		{
			m_ListStaticScreens[ lKey ].m_Callbackreturn( lSreen );
		}
		
		// If input is locked now, the next UnlockScreen unlocks this screen with the others.
		if( !m_IsLock)
		{
			lSreen.UnlockScreen();
		}
	}
	#endregion
	
	#region LightProbes functions
	public void LightProbesShow() 
	{ 
		//Load the LightProbes
		if(LightProbesNeeded == 0)  
			Data.Load( "LightProbes", "LightProbe", typeof(LightProbes), LightProbesLoaded, string.Empty, false);

		LightProbesNeeded ++;
	}
	
	public void LightProbesHide() 
	{ 
		LightProbesNeeded --;
		if(LightProbesNeeded == 0)
			LightmapSettings.lightProbes = null;
	}
	
	void LightProbesLoaded( string i_ID, Object i_Light )
	{
		LightmapSettings.lightProbes = Instantiate(i_Light) as LightProbes;
	}
	#endregion

	// Memory --------------------------------------------
	public void ApplicationDidReceiveMemoryWarning()
	{
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}
}
