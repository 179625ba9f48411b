/*
 * Builds the level's objects in code under four inactive roots: the main camera, the HUD, the
 * gameplay managers and the rider. Make creates each object from a slash path and adds any missing
 * intermediate objects under the given root. Children are never deactivated themselves, because an
 * inactive root keeps its whole hierarchy asleep. Create sets every cross reference, such as the
 * HUD camera into input detection and the ultimate bar into the player, before any root wakes.
 * ApplicationLauncher registers Create in Host.Scenes under "Level_00".
 */
using UnityEngine;

/// <summary>
/// The host's part of the level scene, "Level_00", which is not written: the objects it holds with
/// their inspector values, each inactive until set, and woken in scene order (camera, HUD, managers,
/// rider). The engine stand-in makes them when the game loads that scene.
/// </summary>
public static class LevelScene
{
	public static void Create()
	{
		GameObject l_Camera = Make("Main Camera", null);
		l_Camera.transform.position = new Vector3(0f, 0f, -10f);
		l_Camera.AddComponent<Camera>();
		CameraShake l_Shake = l_Camera.AddComponent<CameraShake>();
		l_Shake.m_Duration = 0.3f;
		l_Shake.m_Force = new Vector3(0.2f, 0.2f, 0f);

		GameObject l_HUD = Make("HUDGameScreen", null);
		HUDGameScreen l_Screen = l_HUD.AddComponent<HUDGameScreen>();
		// "Camera/Camera" finds no "Camera" child under the HUD yet, so Make first creates that
		// intermediate object and then parents the new camera to it.
		Camera l_HUDCamera = Make("Camera/Camera", l_HUD).AddComponent<Camera>();
		HUDIconAnim l_Icon = Make("Icon", l_HUD).AddComponent<HUDIconAnim>();
		l_Icon.m_Anim_Hurt = Make("Icon/Hurt", l_HUD).AddComponent<Animation>();
		l_Icon.m_Anim_Health = Make("Icon/Health", l_HUD).AddComponent<Animation>();
		l_Icon.gameObject.AddComponent<HUDManager>().m_HUDIconAnim = l_Icon;
		HUDHealth l_Health = Make("HealthBar", l_HUD).AddComponent<HUDHealth>();
		l_Health.mProgressBar = l_Health.gameObject.AddComponent<UIProgressBar>();
		TextIncrementation l_Coins = Make("Coins", l_HUD).AddComponent<TextIncrementation>();
		l_Coins.m_CurrentSpriteText = l_Coins.gameObject.AddComponent<SpriteText>();
		l_Coins.gameObject.AddComponent<HUDCoin>().m_CoinText = l_Coins;
		HUDCombo l_Combo = Make("Combo", l_HUD).AddComponent<HUDCombo>();
		l_Combo.m_ComboText = l_Combo.gameObject.AddComponent<SpriteText>();
		l_Combo.m_ComboAnim = l_Combo.gameObject.AddComponent<Animation>();
		Make("Distance", l_HUD).AddComponent<SpriteText>().gameObject.AddComponent<DistanceSpriteText>();
		GameObject l_UltBar = Make("UltBar", l_HUD);
		l_UltBar.AddComponent<Animation>();
		UltBarUtilities l_Bar = l_UltBar.AddComponent<UltBarUtilities>();
		// Glow is parented to the UltBar object made above, which Transform.Find locates, so no
		// second UltBar is created.
		l_Bar.m_LoopGlow = Make("UltBar/Glow", l_HUD).AddComponent<Animation>();
		l_Bar.m_LoopGlow.gameObject.AddComponent<Renderer>();
		l_Bar.m_LoopRotator = Make("UltBar/Rotator", l_HUD).AddComponent<Animation>();
		HUDUltimateAttack l_Ultimate = l_UltBar.AddComponent<HUDUltimateAttack>();
		l_Ultimate.m_AnimUltimate = Make("UltBar/Ultimate", l_HUD).AddComponent<Animation>();
		UIButton l_Pause = Make("Button_Pause", l_HUD).AddComponent<UIButton>();
		// The button calls the named method on the HUD screen. Program.Touch matches buttons by
		// this method name, so the console line ButtonPauseOnClick taps it.
		l_Pause.scriptWithMethodToInvoke = l_Screen;
		l_Pause.methodToInvoke = "ButtonPauseOnClick";
		UIButton l_Retry = Make("Button_Retry", l_HUD).AddComponent<UIButton>();
		l_Retry.scriptWithMethodToInvoke = l_Screen;
		l_Retry.methodToInvoke = "ButtonRetryOnClick";

		GameObject l_Managers = Make("GameplayManagers", null);
		l_Managers.AddComponent<LevelManager>();
		l_Managers.AddComponent<GameplayManager>();
		l_Managers.AddComponent<ProgressionManager>();
		l_Managers.AddComponent<ComplementLevelDesign>();
		l_Managers.AddComponent<ComboManager>();
		l_Managers.AddComponent<InputDetectionManager>().m_HUDCamera = l_HUDCamera;
		l_Managers.AddComponent<EnvironmentManager>().mLightProbeAnchor = Make("LightProbeAnchor", l_Managers).transform;

		GameObject l_Rider = Make("PlayerCharacter", null);
		FollowSpline l_Follow = l_Rider.AddComponent<FollowSpline>();
		l_Follow.mMoveSpeed = 20f;
		l_Follow.mMaxTurnAngle = 45f;
		PlayerCharacter l_Player = l_Rider.AddComponent<PlayerCharacter>();
		l_Player.mFollowSplineScript = l_Follow;
		l_Player.mFXHurtDeath = new[] { Make("fxHurtDeath", l_Rider) };
		l_Player.mHurtPlane = Make("HurtPlane", l_Rider);
		l_Player.mFXHurtAnim = "fxHurt";
		l_Player.mFXDeathAnim = "fxDeath";
		// The ultimate FX prefabs, one a nation, kept inactive as templates.
		Make("UltimateFX", l_Rider).SetActive(false);
		// There is one slot for each nation value below None, and each entry is created as a child
		// of the UltimateFX template object.
		l_Player.mUltimateFXPlayerObj = new GameObject[(int)GlobalStat.NATION.None];
		for (int i = 0; i < l_Player.mUltimateFXPlayerObj.Length; i++)
		{
			l_Player.mUltimateFXPlayerObj[i] = Make("UltimateFX/" + (GlobalStat.NATION)i, l_Rider);
			l_Player.mUltimateFXPlayerObj[i].AddComponent<Animation>();
		}
		l_Player.mUltimateFXPlayerAnimOn = "fxUltimate_On";
		l_Player.mHUDUltimateAttack = l_Ultimate;

		// The roots wake only here, after every reference between them is set, because activating
		// a root runs its components' Awake.
		foreach (GameObject l_Root in new[] { l_Camera, l_HUD, l_Managers, l_Rider })
		{
			l_Root.SetActive(true);
		}
	}

	/// <summary>A new inactive root (no parent), or the object at that path under i_Parent.</summary>
	static GameObject Make(string i_Path, GameObject i_Parent)
	{
		// The name is the last path segment, so "UltBar/Glow" gives "Glow". A path with no slash
		// is kept whole, since LastIndexOf returns -1 and Substring(0) is the entire string.
		GameObject l_Object = new GameObject(i_Path.Substring(i_Path.LastIndexOf('/') + 1));
		if (i_Parent == null)
		{
			l_Object.SetActive(false);
			return l_Object;
		}
		int l_Slash = i_Path.LastIndexOf('/');
		// The prefix path is looked up under i_Parent. If it is absent, a recursive call creates
		// it, walking back one segment at a time to the first.
		l_Object.transform.parent = l_Slash < 0 ? i_Parent.transform : i_Parent.transform.Find(i_Path.Substring(0, l_Slash)) ?? Make(i_Path.Substring(0, l_Slash), i_Parent).transform;
		return l_Object;
	}
}
