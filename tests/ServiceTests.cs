/*
 * Tests that build scenes and service objects by hand and drive them through the simulated Host,
 * by running frames or seconds and feeding touches, keys and tilt. They then check the results on
 * the program's singletons and on static logs such as AndroidJavaObject.s_Calls,
 * GooglePlayDownloader's fields and SoundDevice.Posted. ServiceTest adds SceneScreen, which builds
 * a screen object inactive so that a test can fill its inspector fields before activating it.
 * Static fields are shared by every test, so tests clear or set the statics they read before
 * acting, and some restore a value once they are done.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static ApplicationConfig;
using Object = UnityEngine.Object;

/// <summary>
/// Services, devices and the objects of scenes that are not written (benchmark, quality test,
/// debugger, OBB, level selector, tutorial): a test makes such a scene's objects with their
/// inspector values, as the Launcher does for the first scene.
/// </summary>
public abstract class ServiceTest : SceneTest
{
	/// <summary>A screen object with the camera BaseScreen looks for, inactive until set.</summary>
	protected static T SceneScreen<T>() where T : BaseScreen
	{
		// The root starts inactive because Unity holds back Awake and OnEnable on an inactive
		// object. The screen's startup then runs only when the caller sets its fields and calls
		// SetActive(true), as Benchmark and the tutorial test do.
		GameObject l_Object = new GameObject(typeof(T).Name);
		l_Object.SetActive(false);
		// The camera is nested two levels down: a child named "Camera" holds a grandchild also
		// named "Camera" that carries the Camera component.
		GameObject l_Rig = new GameObject("Camera");
		l_Rig.transform.parent = l_Object.transform;
		GameObject l_Camera = new GameObject("Camera");
		l_Camera.AddComponent<Camera>();
		l_Camera.transform.parent = l_Rig.transform;
		// The component is added last, while the root is still inactive, so its Awake waits for
		// activation.
		return l_Object.AddComponent<T>();
	}
}

public class ServiceTests : ServiceTest
{
	[Fact]
	public void FlurrySessionRunsFromWakeToDestroyAndCodeEntryLogsTheCode()
	{
		// The event log is cleared so that the Single() check below sees only what CreateScene
		// logs.
		FlurryAgent.Instance.m_Events.Clear();
		GameObject l_Root = ApplicationLauncher.CreateScene();
		// CreateScene opens the analytics session at once, with no frame run.
		Assert.True(FlurryAgent.Instance.m_SessionStarted);
		Assert.Equal("Active User", FlurryAgent.Instance.m_Events.Single().Key);
		Host.RunSeconds(10);

		// EnterCode makes three touches, and each is followed by three simulated seconds.
		EnterCode(m_CODE_IceDragon);

		KeyValuePair<string, Dictionary<string, string>> l_Event = FlurryAgent.Instance.m_Events.Last();
		// The code is logged as the value under key "1" of the last event.
		Assert.Equal(("Code Entry", m_CODE_IceDragon), (l_Event.Key, l_Event.Value["1"]));
		// Unity destroys objects at the end of a frame, so Host.Frame is needed before the
		// session-ending teardown runs.
		Object.Destroy(l_Root);
		Host.Frame();
		Assert.False(FlurryAgent.Instance.m_SessionStarted);
	}

	/// <summary>
	/// Invokes a non-public instance method of the FacebookManager singleton by name, as an answer
	/// from the Java side would arrive. A misspelt name makes GetMethod return null, and Invoke
	/// then throws NullReferenceException.
	/// </summary>
	static void FromJava(string i_Message, params object[] i_Args)
	{
		typeof(FacebookManager).GetMethod(i_Message, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(FacebookManager.Instance, i_Args);
	}

	[Fact]
	public void FacebookCallsReachTheJavaSideAndWithoutThePluginNoSessionOpens()
	{
		// The call log is cleared so that the sequence checked at the end starts with the
		// manager's creation.
		AndroidJavaObject.s_Calls.Clear();
		new GameObject("FacebookManager").AddComponent<FacebookManager>();
		// One frame lets the manager's startup make its GetInstance and Init calls.
		Host.Frame();
		List<string> l_Heard = new List<string>();
		FacebookManager.Facebook_OperationSuccessDelegate l_Done = () => l_Heard.Add("done");
		FacebookManager.Facebook_OperationFailedDelegate l_Failed = e => l_Heard.Add(e);

		// Only Login returns true. Each of the other five calls asks once whether a session is
		// logged in, which gives the five trailing IsLoggedIn entries: 4 + 5 = 9 calls in all.
		Assert.True(FacebookManager.Login(l_Done, l_Failed));
		Assert.False(FacebookManager.Logout(l_Done, l_Failed));
		Assert.False(FacebookManager.SetPublishRights(l_Done, l_Failed));
		Assert.False(FacebookManager.WriteToOwnWall("Hi", "image", "site", "Game", l_Done, l_Failed));
		Assert.False(FacebookManager.FetchFriendList(l_Done, l_Failed));
		Assert.False(FacebookManager.InviteFriend("42", "Join", "Fly with me", l_Done, l_Failed));
		Host.RunSeconds(1);

		// No Java answer arrives, so no callback runs even after a second.
		Assert.Empty(l_Heard);
		string[] l_Asked = { "GetInstance", "Init", "__ValnorexFacebook_IsLoggedIn", "__ValnorexFacebook_Login" };
		// Each logged call is cut after its last '.', so only method names are compared.
		Assert.Equal(l_Asked.Concat(Enumerable.Repeat("__ValnorexFacebook_IsLoggedIn", 5)), AndroidJavaObject.s_Calls.Select(c => c.Substring(c.LastIndexOf('.') + 1)));
		// With no session, GetUserID gives an empty string rather than null.
		Assert.Equal(string.Empty, FacebookManager.GetUserID());
	}

	[Fact]
	public void FacebookAnswersReachEveryWaitingCallbackOnceAndFillTheFriendList()
	{
		new GameObject("FacebookManager").AddComponent<FacebookManager>();
		Host.Frame();
		List<string> l_Heard = new List<string>();
		// Two logins wait at once, and the second one has no failure callback.
		FacebookManager.Login(() => l_Heard.Add("in"), e => l_Heard.Add(e));
		FacebookManager.Login(() => l_Heard.Add("in2"), null);

		// The failure reaches only the first login's failure callback. The success that follows is
		// heard by nobody, which shows that the waiting callbacks are used up once either answer
		// arrives.
		FromJava("ValnorexFacebookLoginFail", "cancelled");
		FromJava("ValnorexFacebookLoginSucceeded", "token");
		Assert.Equal(new[] { "cancelled" }, l_Heard);

		// The count is 2 and three records follow. The record without an _I field is dropped, so
		// two friends remain.
		FromJava("ValnorexFacebookFriendCount", "2");
		FromJava("ValnorexFacebookAddFriend", "_I:42;FN:Ann;LN:Lee;_P:u;");
		FromJava("ValnorexFacebookAddFriend", "FN:NoId;");
		FromJava("ValnorexFacebookAddFriend", "_I:7;FN:Bo;LN:Ek;_P:v;");
		FacebookManager.FriendInfo[] l_Friends = null;
		FacebookManager.GetFriendList(ref l_Friends);
		// The expected strings show how the record fields map: _I goes to the ID, FN to the first
		// name, LN to the last name and _P to the picture URL.
		Assert.Equal(new[] { "42 Ann Lee u", "7 Bo Ek v" }, l_Friends.Select(f => string.Join(" ", f.m_ID, f.m_FirstName, f.m_LastName, f.m_ProfilePictureURL)));
		// A logout empties the friend list, so GetFriendList then returns an empty array.
		FromJava("ValnorexFacebookLogout", "");
		FacebookManager.GetFriendList(ref l_Friends);
		Assert.Empty(l_Friends);
	}

	[Fact]
	public void PushRegistrationKeepsTheTokenAndNoNotificationIsPendingWithoutTheReceiver()
	{
		// The launcher scene is built before the call log is cleared, so only the push manager's
		// own calls are counted.
		ApplicationLauncher.CreateScene();
		PushNotifManager l_Push = new GameObject("PushNotifManager").AddComponent<PushNotifManager>();
		AndroidJavaObject.s_Calls.Clear();

		l_Push.RegistrationSucceed("token-1");
		l_Push.Pushed("level=3");

		Assert.Equal("token-1", l_Push.PushNotifToken);
		Assert.False(l_Push.CheckForNotification());
		// Each call is cut after its second-to-last '.', keeping "Class.method". The single entry
		// shows that CheckForNotification asked the receiver once.
		Assert.Equal(new[] { "MyC2dmReceiver2.receivedNotification" }, AndroidJavaObject.s_Calls.Select(c => c.Substring(c.LastIndexOf('.', c.LastIndexOf('.') - 1) + 1)));
	}

	[Fact]
	public void ObbScreenWithTheFilePresentLoadsTheLauncherAtOnce()
	{
		// The counter is static, so it is zeroed to make the count belong to this test.
		GooglePlayDownloader.s_FetchCount = 0;
		// A non-null path tells the screen that the file is present.
		GooglePlayDownloader.s_MainOBBPath = "main.obb";
		OBBDownloadScreen l_Screen = new GameObject("OBBDownloadScreen").AddComponent<OBBDownloadScreen>();
		Host.RunFrames(2);
		// The path is cleared so that the next test starts with no file.
		GooglePlayDownloader.s_MainOBBPath = null;

		Assert.Equal("ApplicationLauncher", Application.loadedLevelName);
		Assert.Equal(0, GooglePlayDownloader.s_FetchCount);
		// Unity's overloaded == reports a destroyed object as null. Loading the launcher level
		// destroyed the screen, although the C# reference itself is not null.
		Assert.True(l_Screen == null);
	}

	[Fact]
	public void ObbScreenFetchesTheMissingFileAndLoadsTheLauncherOnceItIsThere()
	{
		GooglePlayDownloader.s_FetchCount = 0;
		OBBDownloadScreen l_Screen = new GameObject("OBBDownloadScreen").AddComponent<OBBDownloadScreen>();
		Host.RunSeconds(1);

		// After one second the missing file has been fetched once, and no level is loaded yet, so
		// the level name is empty.
		Assert.Equal((1, ""), (GooglePlayDownloader.s_FetchCount, Application.loadedLevelName));
		// The file appears while the screen is waiting, and the screen picks it up within the next
		// second.
		GooglePlayDownloader.s_MainOBBPath = "main.obb";
		Host.RunSeconds(1);
		GooglePlayDownloader.s_MainOBBPath = null;

		Assert.Equal("ApplicationLauncher", Application.loadedLevelName);
		Assert.True(l_Screen == null);
	}

	[Fact]
	public void TimescaleRecordsRampATimedStopAtZeroEndsAfterItsDurationAndARampBackUpMidStopEnds()
	{
		TimeManager l_Time = new GameObject("TimeManager").AddComponent<TimeManager>();
		// A plain set applies at once and becomes the value that the ramp starts from.
		l_Time.SetTimescale(0.5f);
		// This ramps from 0.5 to 2 over one second.
		l_Time.SetTimescale(2f, true, 1f);
		Host.RunSeconds(0.5f);
		// Halfway through, the scale lies between the two ends; the bounds are loose on purpose.
		Assert.InRange(Time.timeScale, 0.6f, 1.9f);
		Host.RunSeconds(0.6f);
		// The ramp records its start value of 0.5 as the previous scale.
		Assert.Equal((2f, 0.5f), (Time.timeScale, l_Time.GetPreviousTimescale()));

		// This stops time for 0.5 seconds and then returns to 2. At 0.4 s the scale is still 0,
		// and by 0.6 s it is 2 again.
		l_Time.StopTime(0.5f);
		Host.RunSeconds(0.4f);
		Assert.Equal(0f, Time.timeScale);
		Host.RunSeconds(0.2f);
		Assert.Equal(2f, Time.timeScale);

		l_Time.StopTime(true, 1f);
		Host.RunSeconds(0.3f);
		// Calling ResetTime 0.3 s into a one-second ramp down ends that stop. Two seconds later
		// the scale rests at 1 and is not pulled back to 0.
		l_Time.ResetTime(true, 1f);
		Host.RunSeconds(2f);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TimescaleRingClampsOldReadsAndOddChangesTakeTheirShortcuts()
	{
		TimeManager l_Time = new GameObject("TimeManager").AddComponent<TimeManager>();
		foreach (float l_Scale in new[] { 2f, 3f, 4f, 5f })
		{
			// This records 2, 3, 4 and 5 in order, so 5 is the newest value.
			l_Time.SetTimescale(l_Scale);
		}
		// Age 0 is the newest value (5), and age 3 counts back 5, 4, 3, 2 to give 2. An age of 10
		// goes past the kept entries and is clamped to the oldest, which is also 2.
		Assert.Equal((2f, 2f, 5f), (l_Time.GetOldTimescale(3), l_Time.GetOldTimescale(10), l_Time.GetOldTimescale(0)));

		// A factor of 1 records nothing, so the previous value is still the 4 that came before 5.
		l_Time.MultiplyTimescale(1f);
		Assert.Equal(4f, l_Time.GetPreviousTimescale());
		// A duration of 0 applies the new scale at once instead of ramping.
		l_Time.SetTimescale(1f, true, 0f);
		Assert.Equal(1f, Time.timeScale);
		// The multiplied scale takes effect at once and lasts 0.25 s, so after 0.3 s the scale is
		// back to 1.
		l_Time.MultiplyTimescale(3f, 0.25f);
		Assert.Equal(3f, Time.timeScale);
		Host.RunSeconds(0.3f);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void LightmapsSwitchByAmbianceInABuiltPlayerWithoutMovingTheCameraAndTheConfigIsSavedAndReadBack()
	{
		// A built player's layout: dataPath is the player's data folder, with no project folder.
		string l_Folder = Path.Combine(Host.DataPath, "Resources", "Lightmaps", "Level_00", "Sunshine");
		// The folder sits under DataPath/Resources/Lightmaps/<level>/<ambiance>, which is where
		// the manager looks in a built player.
		Directory.CreateDirectory(l_Folder);
		File.WriteAllText(Path.Combine(l_Folder, "LightmapFar-0.asset"), "Texture2D");
		File.WriteAllText(Path.Combine(l_Folder, "LightmapNear-0.asset"), "Texture2D");
		// The level is loaded first so that the manager sees "Level_00" as the current scene.
		Application.LoadLevel("Level_00");
		Host.Frame();
		Camera l_Camera = new GameObject("Main Camera").AddComponent<Camera>();
		DynamicLightmapShaman l_Lit = new GameObject("Rock").AddComponent<DynamicLightmapShaman>();
		LightmapsManager l_Manager = new GameObject("LightmapsManager").AddComponent<LightmapsManager>();
		// A single slot is enough for the one Far and Near pair written above.
		LightmapSettings.lightmaps = new LightmapData[1];

		// Dawn has no folder, so the slot is left null.
		l_Manager.LoadLightMap(LIGHTMAP_AMBIANCE.Dawn);
		Assert.Null(LightmapSettings.lightmaps[0]);
		l_Manager.LoadLightMap(LIGHTMAP_AMBIANCE.Sunshine);
		// The asset names come without their extension, and the shaman object is given the same
		// Near map.
		Assert.Equal(("LightmapFar-0", "LightmapNear-0"), (LightmapSettings.lightmaps[0].lightmapFar.name, l_Lit.m_LightmapData.lightmapNear.name));
		Host.RunFrames(60);
		// After 60 frames the camera's z is still 0, within a tiny tolerance.
		Assert.InRange(l_Camera.transform.position.z, -0.001f, 0f);

		LightmapsManager.SaveCurrentConfig("Level_00", LIGHTMAP_AMBIANCE.Sunshine);
		Object.Destroy(l_Manager.gameObject);
		Host.Frame();
		// A new manager reads the saved config when it is created. The destroy and frame above
		// make sure the old one is gone first.
		l_Manager = new GameObject("LightmapsManager").AddComponent<LightmapsManager>();
		Assert.Equal(new[] { (int)LIGHTMAP_AMBIANCE.Sunshine }, l_Manager.GetSceneAmbiances("Level_00"));
		// A level with no saved config gives null, not an empty array.
		Assert.Null(l_Manager.GetSceneAmbiances("Level_01"));
	}

	[Fact]
	public void MultiResolutionReadsTheAtlasIndexAndNamesTheSDSet()
	{
		// The field order must match the order in which the manager reads. BinaryWriter writes
		// each int as four bytes and each string with a length prefix. The data holds an atlas
		// count of 1, the atlas name, guid and path, a texture count of 1, the texture's guid and
		// path, then 16 floats and 8 ints.
		MemoryStream l_Stream = new MemoryStream();
		BinaryWriter l_Writer = new BinaryWriter(l_Stream);
		l_Writer.Write(1);
		l_Writer.Write("Props");
		l_Writer.Write("guid");
		l_Writer.Write("Atlases/Props");
		l_Writer.Write(1);
		l_Writer.Write("texguid");
		l_Writer.Write("Textures/Rock");
		for (int i = 0; i < 16; i++)
		{
			l_Writer.Write(0.5f);
		}
		for (int i = 0; i < 8; i++)
		{
			l_Writer.Write(512);
		}
		// The bytes are stored as the resource that the manager loads at startup.
		PutResource("MultiResolutionManager_Assets/MultiResolutionManagerInfo", l_Stream.ToArray());
		MultiResolutionManager l_First = new GameObject("MultiResolutionManager").AddComponent<MultiResolutionManager>();
		// Two managers are created so that the duplicate check has something to remove.
		MultiResolutionManager l_Second = new GameObject("MultiResolutionManager").AddComponent<MultiResolutionManager>();
		Host.RunFrames(2);

		// The first manager becomes the instance, and the second is destroyed within the two
		// frames.
		Assert.Same(l_First, MultiResolutionManager.Instance);
		Assert.True(l_Second == null);
		// The atlas list is private, so it is read by reflection and its first element is taken.
		object l_Atlas = ((Array)typeof(MultiResolutionManager).GetField("m_AtlasList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(l_First)).GetValue(0);
		// The name "Props" read from the data is given the "_SD" suffix.
		Assert.Equal("Props_SD", l_Atlas.GetType().GetField("m_AssetName").GetValue(l_Atlas));
		int l_Index = 5;
		Assert.Null(l_First.GetSpecificResolutionTexturePath(null, ref l_Index));
		// A null path gives null and sets the index to -1, whatever value it had before.
		Assert.Equal(-1, l_Index);
	}

	[Fact]
	public void DebuggerTapReloadsTheLauncherSceneAndSkipsTheNextLoadCheck()
	{
		// The flag is cleared first so that the final check proves the tap set it.
		SingleManagerValidator.m_IgnoreLevelWasLoaded = false;
		DebuggerScreen l_Debugger = new GameObject("DebuggerScreen").AddComponent<DebuggerScreen>();
		Host.Touches = new[] { new Touch { phase = TouchPhase.Began } };
		Host.RunFrames(2);

		Assert.Equal("ApplicationLauncher", Application.loadedLevelName);
		Assert.True(l_Debugger == null);
		Assert.True(SingleManagerValidator.m_IgnoreLevelWasLoaded);
	}

	[Fact]
	public void CameraTargetFollowsTheCameraRotationStaysInRangeAndBHoldsSpawnRows()
	{
		Camera l_Camera = new GameObject("Main Camera").AddComponent<Camera>();
		GameObject l_Targets = new GameObject("Targets");
		// The holder stays inactive until its three children exist, so the component's Awake sees
		// all of them.
		l_Targets.SetActive(false);
		for (int i = 0; i < 3; i++)
		{
			new GameObject("Target" + i).transform.parent = l_Targets.transform;
		}
		l_Targets.AddComponent<CameraTargetPlayer>();
		l_Targets.SetActive(true);
		// On activation the holder is moved under the main camera.
		Assert.Same(l_Camera.transform, l_Targets.transform.parent);
		Assert.Same(l_Targets.transform, CameraTargetPlayer.Instance.GetRandomTarget().parent);

		RandomRotation l_Rotation = new GameObject("Flag").AddComponent<RandomRotation>();
		l_Rotation.m_RotationRange = 30f;
		l_Rotation.ChangeRotation();
		Vector3 l_Angles = l_Rotation.transform.localRotation.eulerAngles;
		// Only z is turned, within the ±30 range set above.
		Assert.Equal((0f, 0f), (l_Angles.x, l_Angles.y));
		Assert.InRange(l_Angles.z, -30f, 30f);

		GameObject l_Sphere = new GameObject("Sphere");
		Instanciate l_Spawner = new GameObject("Spawner").AddComponent<Instanciate>();
		l_Spawner.mTestPrefab = l_Sphere;
		// The fields are set before the first frame, so the spawner's startup uses them.
		l_Spawner.mInstanceCount = 3;
		Host.Frame();
		// The clones are spaced 0.2 apart along z. Positions are rounded to two places, which
		// gives 0, 0.2 and 0.4.
		Assert.Equal(new[] { 0f, 0.2f, 0.4f }, Host.Roots.Where(o => o.name == "Sphere(Clone)").Select(o => (float)Math.Round(o.transform.position.z, 2)));
		// Pressing B spawns another row of three, for six clones in all.
		Host.PressKey(KeyCode.B);
		Host.Frame();
		Assert.Equal(6, Host.Roots.Count(o => o.name == "Sphere(Clone)"));
	}
}

public class QualityTests : ServiceTest
{
	/// <summary>
	/// Launches the program, builds the benchmark screen with a sphere prefab that carries
	/// LODQuality, fills its fields, activates it and runs one second.
	/// </summary>
	CPUSpeedScreen Benchmark(float i_FastTime, float i_MediumTime, float i_FpsToReach)
	{
		Launch();
		GameObject l_Sphere = new GameObject("Sphere");
		l_Sphere.AddComponent<LODQuality>();
		CPUSpeedScreen l_Screen = SceneScreen<CPUSpeedScreen>();
		l_Screen.mTestPrefab = l_Sphere;
		l_Screen.mInstanceCount = 10;
		l_Screen.mFastTime = i_FastTime;
		l_Screen.mMediumTime = i_MediumTime;
		l_Screen.mFpsToReach = i_FpsToReach;
		l_Screen.mNextScreen = SCREEN.OptionsScreen;
		// The text and the FPS counter are put on the screen's own object, so no child objects are
		// needed.
		l_Screen.mProcessText = l_Screen.gameObject.AddComponent<SpriteText>();
		l_Screen.m_CalculateScript = l_Screen.gameObject.AddComponent<CalculateFPS>();
		l_Screen.gameObject.SetActive(true);
		Host.RunSeconds(1);
		return l_Screen;
	}

	/// <summary>
	/// Counts the spawned sphere clones among the root objects.
	/// </summary>
	static int Spheres
	{
		get { return Host.Roots.Count(o => o.name == "Sphere(Clone)"); }
	}

	[Fact]
	public void BenchmarkOnAFastDeviceSetsHighQualityShowsItsTimeAndMovesOn()
	{
		// A fast time of 1 s, a medium time of 2 s and a target of 30 fps are easily met in the
		// simulated run.
		CPUSpeedScreen l_Screen = Benchmark(1f, 2f, 30f);
		Assert.Equal(10, Spheres);
		Host.RunSeconds(4);

		QualityManager l_Quality = QualityManager.Instance;
		Assert.Equal((QualityManager.CPUQualitySet.highQuality, QualityManager.GPUQualitySet.highQuality, 300), (l_Quality.CurrentCPUQuality, l_Quality.CurrentGPUQuality, l_Quality.ShaderLevel));
		Assert.StartsWith("Process Time : ", l_Screen.mProcessText.Text);
		Assert.InRange(l_Quality.TimeProcess, 50f, 150f);
		Assert.Equal(SCREEN.OptionsScreen, Screen);
		// Moving on to the options screen also removes every spawned sphere.
		Assert.Equal(0, Spheres);
	}

	[Fact]
	public void BenchmarkOnASlowDeviceLowersDetailThenSettlesOnLowQuality()
	{
		// The tiny time limits and an fps target of 1000 cannot be met, so quality steps down.
		Benchmark(0.01f, 0.05f, 1000f);
		LODQuality l_Lod = Host.Roots.First(o => o.name == "Sphere(Clone)").GetComponent<LODQuality>();
		Host.RunSeconds(1.5f);
		// After 1.5 s the GPU setting has dropped to medium and the sphere's LOD is 200.
		Assert.Equal((QualityManager.GPUQualitySet.mediumQuality, 200), (QualityManager.Instance.CurrentGPUQuality, l_Lod.m_CurrentLOD));

		Host.RunSeconds(4);
		Assert.Equal((QualityManager.CPUQualitySet.lowQuality, QualityManager.GPUQualitySet.lowQuality), (QualityManager.Instance.CurrentCPUQuality, QualityManager.Instance.CurrentGPUQuality));
		Assert.Equal(SCREEN.OptionsScreen, Screen);
	}

	[Fact]
	public void QualityTestKeysSetQualityShaderLevelAndMoveTheCamera()
	{
		Launch();
		new GameObject("QualityTest").AddComponent<QualityTestController>();
		Host.Frame();
		Vector3 l_Start = Camera.main.transform.position;

		// Each key is pressed in a frame of its own.
		foreach (KeyCode l_Key in new[] { KeyCode.Alpha2, KeyCode.Keypad0, KeyCode.UpArrow, KeyCode.RightArrow })
		{
			Host.PressKey(l_Key);
			Host.Frame();
		}

		Assert.Equal((QualityManager.GPUQualitySet.mediumQuality, 100), (QualityManager.Instance.CurrentGPUQuality, QualityManager.Instance.ShaderLevel));
		Vector3 l_Moved = Camera.main.transform.position - l_Start;
		// Each arrow moves the camera 3 units per second for one frame. The check compares against
		// the last frame's deltaTime, so every frame must have the same deltaTime.
		Assert.Equal(Time.deltaTime * 3f, l_Moved.x, 4);
		Assert.Equal(Time.deltaTime * 3f, l_Moved.z, 4);
	}

	[Fact]
	public void StartSceneAppliesThePlatformSettingsAndOrientationFlipsOnASteadyTilt()
	{
		// The flag is cleared first so that the check below shows the launcher turned it on.
		UnityEngine.Screen.autorotateToLandscapeLeft = false;
		// A tilt of +0.5 on x is already present when the scene is built, and the starting
		// orientation is LandscapeRight.
		Host.Acceleration = new Vector3(0.5f, 0f, 0f);
		ApplicationLauncher.CreateScene();
		Host.Frame();
		Assert.True(UnityEngine.Screen.autorotateToLandscapeLeft);
		Assert.False(UnityEngine.Screen.autorotateToLandscapeRight || UnityEngine.Screen.autorotateToPortrait || Application.runInBackground);
		Assert.Equal(ScreenOrientation.LandscapeRight, UnityEngine.Screen.orientation);

		// Ten frames of the opposite tilt are not enough to flip the screen.
		Host.Acceleration = new Vector3(-0.5f, 0f, 0f);
		Host.RunFrames(10);
		// One level frame breaks the streak, so the count starts again.
		Host.Acceleration = Vector3.zero;
		Host.Frame();
		Host.Acceleration = new Vector3(-0.5f, 0f, 0f);
		// After 14 frames the screen has still not turned; the 15th frame of steady tilt flips it
		// to LandscapeLeft.
		Host.RunFrames(14);
		Assert.Equal(ScreenOrientation.LandscapeRight, UnityEngine.Screen.orientation);
		Host.Frame();
		Assert.Equal(ScreenOrientation.LandscapeLeft, UnityEngine.Screen.orientation);

		Host.Touches = new[] { new Touch { position = new Vector2(3f, 4f) } };
		// A touch's position is reported as the mouse position.
		Assert.Equal((3f, 4f), (PlatformManager.Instance.GetMousePosition().x, PlatformManager.Instance.GetMousePosition().y));
	}
}

public class LevelListAndPopupTests : ServiceTest
{
	[Fact]
	public void LevelScreenPoolsItsRowsShowsItsTitleAndBackFreesThePool()
	{
		Launch();
		ApplicationManager.Instance.LoadScreen(SCREEN.LevelScreen);
		Host.RunSeconds(3);

		Assert.Equal(new[] { "Levels" }, Texts<LevelScreen>());
		// The screen fills a pool of 15 rows and keeps them inactive.
		Assert.Equal(15, Host.Roots.Count(o => o.GetComponent<Panel_Level>() != null && !o.activeSelf));
		Assert.NotNull(Find<BackgroundScreen>());
		// Going back returns to the main menu and destroys every pooled row.
		Touch("back");
		Assert.Equal(SCREEN.MainMenuScreen, Screen);
		Assert.DoesNotContain(Host.Roots, o => o.GetComponent<Panel_Level>() != null);
	}

	[Fact]
	public void LevelSelectorListsOneButtonALevelEachWiredToItsIndex()
	{
		Launch();
		new GameObject("ProgressionManager").AddComponent<ProgressionManager>().m_LevelProgression.AddRange(new[] { 110, 120, 130 });
		GameObject l_Button = new GameObject("Button_Level");
		l_Button.AddComponent<UIListButton>();
		LevelSelectorScreen l_Screen = SceneScreen<LevelSelectorScreen>();
		l_Screen.m_RefBtnLevel = l_Button;
		l_Screen.m_ScrollList = l_Screen.gameObject.AddComponent<UIScrollList>();
		l_Screen.m_LocalizedID_Level_Btn = "LevelSelector_Button";
		l_Screen.ShowScreen();
		// A second ShowScreen still leaves one button for each level, with no duplicates.
		l_Screen.ShowScreen();

		UIListButton[] l_Buttons = l_Screen.m_ScrollList.m_Items.Select(o => o.GetComponent<UIListButton>()).ToArray();
		Assert.Equal(new[] { "Level 1", "Level 2", "Level 3" }, l_Buttons.Select(b => b.Text));
		Assert.All(l_Buttons, b => Assert.Same(l_Screen, b.scriptWithMethodToInvoke));
		// The labels count from 1, but each argument holds the level's index from 0.
		Assert.Equal(new[] { "0", "1", "2" }, l_Buttons.Select(b => b.m_Argument));
		Assert.Equal("ButtonLevelOnClick", l_Buttons[2].methodToInvoke);
	}

	[Fact]
	public void LevelAndMissionRowsShowTheirData()
	{
		Camera l_Camera = new GameObject("Camera").AddComponent<Camera>();
		Panel_Level l_Level = (Object.Instantiate(Resources.Load("Panels/Panel_Level")) as GameObject).GetComponent<Panel_Level>();
		// The row's text, its name and its style-sheet camera all come from this call.
		l_Level.Init("Level 3", 2, l_Camera, null);
		Assert.Equal(("Level 3", "Level 3", l_Camera), (l_Level.m_Text.Text, l_Level.TextName, l_Level.m_StyleSheet.m_Camera));

		GameObject l_Row = new GameObject("Panel_Achievement");
		Panel_Achievement l_Mission = l_Row.AddComponent<Panel_Achievement>();
		l_Mission.m_TextDescription = new GameObject("Description").AddComponent<SpriteText>();
		l_Mission.m_TextReward = new GameObject("Reward").AddComponent<SpriteText>();
		l_Mission.m_CheckBox = l_Row.AddComponent<PackedSprite>();
		l_Mission.m_StyleSheet = l_Row.AddComponent<StyleSheet>();
		// A completed mission shows the checkbox's ON animation, and its reward reads as the
		// amount followed by the coin text.
		l_Mission.Init("Fly 3 km", 50, true, l_Camera);
		Assert.Equal(("Fly 3 km", "50 " + m_Coin, "ON"), (l_Mission.m_TextDescription.Text, l_Mission.m_TextReward.Text, l_Mission.m_CheckBox.CurrentAnim));
		l_Mission.Init("Fly 3 km", 50, false, l_Camera);
		Assert.Equal("OFF", l_Mission.m_CheckBox.CurrentAnim);
	}

	[Fact]
	public void TutorialScreenTakesTheFirstCameraAndTutorialPopupsPauseUntilClosed()
	{
		Launch();
		TutorialScreen l_Screen = SceneScreen<TutorialScreen>();
		l_Screen.gameObject.SetActive(true);
		// The screen takes the UI manager's first camera.
		Assert.Same(l_Screen.mCamera, UIManager.instance.m_Cameras[0]);

		foreach (POPUP l_Popup in new[] { POPUP.MeeleeTutorialPopup, POPUP.BombTutorialPopup, POPUP.CoinsTutorialPopup, POPUP.DragonTutorialPopup, POPUP.PowerUpTutorialPopup })
		{
			PopupManager.Instance.ShowPopup(l_Popup);
			Host.RunSeconds(1);
			TutorialPopup l_Tutorial = Find<TutorialPopup>();
			// The visible texts are the localized title and message, and no raw key is left
			// showing.
			Assert.Equal(new[] { LocalizationManager.Instance.GetString(l_Tutorial.m_LocTitle), LocalizationManager.Instance.GetString(l_Tutorial.m_LocMessage) }, Texts<TutorialPopup>());
			Assert.DoesNotContain(Texts<TutorialPopup>(), t => t.StartsWith("Tutorial_"));
			// An open tutorial popup pauses time, and closing it brings the scale back to 1.
			Assert.Equal(0f, Time.timeScale);
			Touch("Back_OnClick");
			Assert.Null(Find<TutorialPopup>());
			Assert.Equal(1f, Time.timeScale);
		}
	}

	[Fact]
	public void RewardPopupWithoutARiderClosesOnBack()
	{
		Launch();
		// The static flag is set before the popup opens, since the popup reads it when it is
		// shown.
		RewardPopup.m_BetweenLevel = true;
		PopupManager.Instance.ShowPopup(POPUP.RewardPopup);
		Host.RunSeconds(1);

		Touch("back");

		Assert.Null(Find<RewardPopup>());
		Assert.False(PopupManager.Instance.IsPopupOpen);
	}

	[Fact]
	public void ACountCutShortStopsItsLoopingSound()
	{
		Launch();
		TextIncrementation l_Count = new GameObject("Count").AddComponent<TextIncrementation>();
		l_Count.m_CurrentSpriteText = l_Count.gameObject.AddComponent<SpriteText>();
		// This counts from 0 to 100 over 2 s, and its looping sound starts within three frames.
		l_Count.SetText(0, 100, 2f, null);
		Host.RunFrames(3);
		Assert.Equal("play ui_wcisc_coin_in", SoundDevice.Posted.Last());

		Object.Destroy(l_Count.gameObject);
		// The frame lets the destroy go through, and the sound is stopped even though the count
		// was cut short.
		Host.Frame();

		Assert.Equal("stop ui_wcisc_coin_in", SoundDevice.Posted.Last());
	}

	[Fact]
	public void ShopResultPopupsShowTheirMessageAndOkCloses()
	{
		Launch();
		foreach ((POPUP l_Popup, string l_Message) in new[] { (POPUP.ShopSuccessPopup, "complete"), (POPUP.ShopFailPopup, "failed"), (POPUP.ShopCancelPopup, "cancelled") })
		{
			PopupManager.Instance.ShowPopup(l_Popup);
			Host.RunSeconds(1);
			// The check only needs some visible text to contain the fragment, not an exact match.
			Assert.Contains(Texts<BasePopup>(), t => t.Contains(l_Message));
			Touch("ButtonCancelOnTap");
			Assert.False(PopupManager.Instance.IsPopupOpen);
		}
	}
}
