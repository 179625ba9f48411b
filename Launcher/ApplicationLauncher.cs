using UnityEngine;

/// <summary>
/// The host's part of the first scene, "ApplicationLauncher", which is not written: the objects it
/// holds with their inspector values.
/// </summary>
public static class ApplicationLauncher
{
	/// <summary>
	/// The managers that keep the player's data, on one inactive object: activating it wakes them
	/// with their inspector values set, as a scene load does.
	/// </summary>
	public static GameObject CreateManagers()
	{
		GameObject l_Root = new GameObject("ApplicationLauncher");
		l_Root.SetActive(false);
		l_Root.AddComponent<ProfileManager>();
		l_Root.AddComponent<ResourcesManager>();
		l_Root.AddComponent<LocalizationManager>();
		l_Root.AddComponent<FabricManagerExt>();
		l_Root.AddComponent<NotificationManager>();
		l_Root.AddComponent<AchievementManager>();
		l_Root.AddComponent<OptionsManager>();
		l_Root.AddComponent<MissionManager>().m_MissionDataConfig = l_Root.AddComponent<MissionConfigXMLResources>();
		CurrentUserManager l_User = l_Root.AddComponent<CurrentUserManager>();
		l_User.m_RefCurrentHero = new TextAsset[(int)GlobalStat.NATION.None];
		for (int i = 0; i < l_User.m_RefCurrentHero.Length; i++)
		{
			l_User.m_RefCurrentHero[i] = Resources.Load("Info/Heroes/" + (GlobalStat.NATION)i) as TextAsset;
		}
		l_User.m_PathBaseSword = "Info/Items";
		l_User.m_NameBaseSword = "BaseSword";
		return l_Root;
	}

	/// <summary>
	/// The whole scene: the managers, the UI and ApplicationManager, which opens its first screen
	/// when it wakes. The level scene is made when the game loads it.
	/// </summary>
	public static GameObject CreateScene()
	{
		Host.Scenes["Level_00"] = LevelScene.Create;
		GameObject l_Root = CreateManagers();
		l_Root.AddComponent<FlurryManager>();
		// Kept with ApplicationManager for every scene: the quality the benchmark picks, and the device's
		// screen settings and orientation, none of which keeps itself across loads.
		l_Root.AddComponent<QualityManager>();
		l_Root.AddComponent<PlatformManager>();
		l_Root.AddComponent<OrientationManager>();
		l_Root.AddComponent<PoolManager>();
		l_Root.AddComponent<LoaderManager>();
		l_Root.AddComponent<PopupManager>();
		UIManager l_UIManager = l_Root.AddComponent<UIManager>();
		TransitionManager l_Transitions = l_Root.AddComponent<TransitionManager>();
		l_Transitions.m_PrefabCameraTransition = Resources.Load("Transitions/FadeTransition") as GameObject;
		l_Transitions.m_TimeToFade = 0.5f;
		ApplicationManager l_Application = l_Root.AddComponent<ApplicationManager>();
		l_Application.m_FirstScreen = ApplicationConfig.SCREEN.SplashScreenGaldavo;
		l_Application.m_LoadingScreen = ApplicationConfig.SCREEN.LoadingScreen;
		l_Application.m_LockUIManager = l_UIManager;
		// A scene object of its own: the first scene load drops it, as it drops every unkept one.
		new GameObject("Main Camera").AddComponent<Camera>();
		l_Root.SetActive(true);
		return l_Root;
	}
}
