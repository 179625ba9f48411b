/*
 * Level selection screen. Awake adds the panel prefab to the pool under its name with a count of
 * 15 and sets the localised title. Start sets up the scroll list with AddPanelDynamic as the item
 * callback and shows the background. OnDestroy removes the prefab from the pool, and Back returns
 * to the main menu.
 */
using UnityEngine;

using static ApplicationConfig;


public class LevelScreen: UIScreen
{
	#region members
	
	public static string m_LocTitle = "LevelSelector_Title";

	
	public GameObject m_Panel;
	
	public UIScrollList m_ScrollList;
	
	public SpriteText m_TextTitle;
	
	#endregion
	
	
	#region methods
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		m_AndroidBackMethod -= Button_Back_OnClick;
		
		ApplicationManager.Instance.HideStaticScreen(SCREEN.BackgroundScreen);
		
		// Pairs with the AddPrefabToPool call in Awake and uses the same name as the key.
		PoolManager.Instance.RemovePrefabFromPool(m_Panel.name);
		
		m_Panel = null;		
		
		m_ScrollList = null;
		
		m_TextTitle = null;
	}

	
	protected override void Awake()
	{
		base.Awake();
		
		// Removed again in OnDestroy, so a destroyed screen never handles the back button.
		m_AndroidBackMethod += Button_Back_OnClick;
		
		// ADD TO POOL
		PoolManager.Instance.AddPrefabToPool("Panels", m_Panel.name, null, 15);	

		
		m_TextTitle.Text = LocalizationManager.Instance.GetString(m_LocTitle);
	}
	
	
	protected override void Start()
	{
		base.Start();

		InitScrollList();
		
		ApplicationManager.Instance.LoadStaticScreen(SCREEN.BackgroundScreen);
	}

	
	public override void ShowScreen()
	{
		base.ShowScreen();
	}
	
	public override void HideScreen()
	{
		base.HideScreen();	
	}

	
	public override void UnlockScreen()
	{
		base.UnlockScreen();
	}
	

	private void InitScrollList()
	{
		// AddPanelDynamic is passed as the callback that returns a GameObject for an index.
		m_ScrollList.SetupScroll(0, 12, 12, AddPanelDynamic);
	}
	
	private GameObject AddPanelDynamic(int _i)
	{
		return null;
	}

	//--------------------
	// PUBLIC FUNCTIONS 
	//--------------------
	public void Button_Back_OnClick()
	{
		ApplicationManager.Instance.LoadScreen(SCREEN.MainMenuScreen);
		
		PlayButtonSfx();
	}

	#endregion
	
}
