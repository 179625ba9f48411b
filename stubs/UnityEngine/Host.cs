// Stand-in for the Unity engine (the engine is not rebuilt): the host's frame loop and hooks for the Launcher and tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> s_Roots = new List<GameObject>();
		internal static readonly List<Object> s_PendingDestroy = new List<Object>();
		internal static readonly List<Routine> s_Routines = new List<Routine>();
		internal static readonly List<Tuple<string, AsyncOperation>> s_Levels = new List<Tuple<string, AsyncOperation>>();
		internal static int s_Frame;
		private static int s_Level;
		private static string s_DataPath;
		private static string s_PersistentDataPath;
		private static readonly Dictionary<Tuple<Type, string>, MethodInfo> s_Methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

		#region Settings
		public static float FrameStep { get; set; } = 1f / 60f;
		public static bool QuitRequested { get; set; }

		// What makes each scene's objects, by the scene's name; a load makes them after the unkept
		// objects are destroyed and before OnLevelWasLoaded.
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		// The live root objects of the scene.
		public static IReadOnlyList<GameObject> Roots
		{
			get { return s_Roots; }
		}

		public static string DataPath
		{
			get { return s_DataPath ?? Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? AppContext.BaseDirectory; }
			set { s_DataPath = value; }
		}

		public static string PersistentDataPath
		{
			get { return s_PersistentDataPath ?? Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "persistent"); }
			set { s_PersistentDataPath = value; }
		}

		public static int ScreenWidth
		{
			get { return Screen.width; }
			set { Screen.width = value; }
		}

		public static int ScreenHeight
		{
			get { return Screen.height; }
			set { Screen.height = value; }
		}
		#endregion

		#region Input
		// Button down during the next frame, up the frame after.
		public static void Tap(Vector3 i_Position)
		{
			Input.s_MousePosition = i_Position;
			Input.s_PressFrame = s_Frame + 1;
			Input.s_ReleaseFrame = s_Frame + 2;
		}

		public static void SetMouse(bool i_Down, Vector3 i_Position)
		{
			Input.s_MousePosition = i_Position;
			if (i_Down && !Input.GetMouseButton(0))
			{
				Input.s_PressFrame = s_Frame + 1;
				Input.s_ReleaseFrame = int.MaxValue;
			}
			else if (!i_Down)
				Input.s_ReleaseFrame = Math.Min(Input.s_ReleaseFrame, s_Frame + 1);
		}

		// Down during the next frame.
		public static void PressKey(KeyCode i_Key)
		{
			Input.s_Keys[i_Key] = s_Frame + 1;
		}

		public static Vector3 Acceleration
		{
			set { Input.acceleration = value; }
		}

		public static Touch[] Touches
		{
			set { Input.touches = value; }
		}

		// Sends OnApplicationPause to the live components.
		public static void Pause(bool i_Paused)
		{
			foreach (Component l_Component in RunningComponents())
				Send(l_Component, "OnApplicationPause", i_Paused);
		}
		#endregion

		#region Frames
		// Destroys everything, newest first, and starts again from time 0; the path settings are
		// kept. As on quit, an exception in an OnDestroy is logged and the teardown goes on.
		public static void Reset()
		{
			foreach (GameObject l_Object in Enumerable.Reverse(s_Roots.ToArray()))
			{
				try
				{
					DestroyNow(l_Object);
				}
				catch (Exception l_Exception)
				{
					Debug.Log(l_Exception);
				}
			}
			s_Roots.Clear();
			s_PendingDestroy.Clear();
			s_Routines.Clear();
			s_Levels.Clear();
			Scenes.Clear();
			Prefab.s_Cache.Clear();
			Time.s_Time = 0f;
			Time.s_RealTime = 0f;
			Time.timeScale = 1f;
			s_Frame = 0;
			s_Level = 0;
			Input.s_PressFrame = -1;
			Input.s_ReleaseFrame = -1;
			Input.s_Keys.Clear();
			Input.touches = new Touch[0];
			Input.acceleration = Vector3.zero;
			QuitRequested = false;
			Application.loadedLevelName = "";
			Random.seed = 0;
		}

		// A level load asked for, Start, Update, coroutines, LateUpdate, the pending destroys, then time.
		public static void Frame()
		{
			s_Frame++;
			Tuple<string, AsyncOperation>[] l_Levels = s_Levels.ToArray();
			s_Levels.Clear();
			foreach (Tuple<string, AsyncOperation> l_Level in l_Levels)
				LoadLevelNow(l_Level.Item1, l_Level.Item2);
			List<Component> l_Components = RunningComponents();
			foreach (Component l_Component in l_Components)
			{
				if (l_Component.m_Live && !l_Component.m_Started)
				{
					l_Component.m_Started = true;
					Send(l_Component, "Start");
				}
			}
			foreach (Component l_Component in l_Components)
				if (l_Component.m_Live && l_Component.m_Started)
					Send(l_Component, "Update");
			foreach (Routine l_Routine in s_Routines.ToArray())
			{
				if (!l_Routine.m_Owner.m_GameObject.IsRunning || l_Routine.m_Owner.m_Destroyed)
					l_Routine.m_Done = true;
				else if (!l_Routine.m_Done && l_Routine.Ready)
					l_Routine.Step();
			}
			s_Routines.RemoveAll(i_Routine => i_Routine.m_Done);
			foreach (Component l_Component in l_Components)
				if (l_Component.m_Live && l_Component.m_Started)
					Send(l_Component, "LateUpdate");
			while (s_PendingDestroy.Count > 0)
			{
				Object[] l_Pending = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object l_Object in l_Pending)
					DestroyNow(l_Object);
			}
			Time.s_Time += Time.deltaTime;
			// Unscaled time grows by the fixed FrameStep each frame, whatever wall-clock time
			// passed, unlike Unity, where unscaled time follows the real clock.
			Time.s_RealTime += FrameStep;
		}

		public static void RunFrames(int i_Count)
		{
			for (int l_Index = 0; l_Index < i_Count; l_Index++)
				Frame();
		}

		// Frames until that much unscaled time has passed.
		public static void RunSeconds(float i_Seconds)
		{
			float l_End = Time.s_RealTime + i_Seconds;
			while (Time.s_RealTime < l_End)
				Frame();
		}
		#endregion

		#region Engine internals
		static void LoadLevelNow(string i_Name, AsyncOperation i_Operation)
		{
			foreach (GameObject l_Object in s_Roots.ToArray())
				if (!l_Object.m_Kept)
					DestroyNow(l_Object);
			Application.loadedLevelName = i_Name;
			// OnLevelWasLoaded gets this running count of loads since the last Reset, so the first
			// load sends 1 whatever the scene; Unity passes the loaded level's build index.
			s_Level++;
			if (Scenes.TryGetValue(i_Name, out Action l_Make))
				l_Make();
			foreach (Component l_Component in RunningComponents())
				Send(l_Component, "OnLevelWasLoaded", s_Level);
			i_Operation.m_Done = true;
		}

		internal static void DestroyNow(Object i_Object)
		{
			if (i_Object.m_Destroyed)
				return;
			Component l_Component = i_Object as Component;
			if (l_Component != null)
			{
				SetLive(l_Component, false);
				if (l_Component.m_Awoken)
					Send(l_Component, "OnDestroy");
				l_Component.m_GameObject.m_Components.Remove(l_Component);
				l_Component.m_Destroyed = true;
				return;
			}
			GameObject l_Object = i_Object as GameObject;
			if (l_Object == null)
			{
				i_Object.m_Destroyed = true;
				return;
			}
			if (l_Object.IsRunning)
				Propagate(l_Object, false);
			MarkDestroyed(l_Object);
			l_Object.transform.SetParent(null);
			s_Roots.Remove(l_Object);
		}

		static void MarkDestroyed(GameObject i_Object)
		{
			foreach (Component l_Component in i_Object.m_Components.ToArray())
			{
				if (l_Component.m_Awoken)
					Send(l_Component, "OnDestroy");
				l_Component.m_Destroyed = true;
			}
			i_Object.m_Destroyed = true;
			foreach (Transform l_Child in i_Object.transform.m_Children.ToArray())
				MarkDestroyed(l_Child.gameObject);
		}

		// A copy made by Instantiate enters the scene.
		internal static void Enter(GameObject i_Root)
		{
			MarkLive(i_Root);
			s_Roots.Add(i_Root);
			if (i_Root.IsRunning)
				Propagate(i_Root, true);
		}

		static void MarkLive(GameObject i_Object)
		{
			i_Object.m_Template = false;
			foreach (Transform l_Child in i_Object.transform.m_Children)
				MarkLive(l_Child.gameObject);
		}

		// The object became running (Awake for new components, OnEnable) or stopped (OnDisable).
		internal static void Propagate(GameObject i_Object, bool i_On)
		{
			foreach (Component l_Component in i_Object.m_Components.ToArray())
				SetLive(l_Component, i_On);
			foreach (Transform l_Child in i_Object.transform.m_Children.ToArray())
				if (l_Child.gameObject.m_ActiveSelf)
					Propagate(l_Child.gameObject, i_On);
		}

		internal static void SetLive(Component i_Component, bool i_On)
		{
			if (i_On && !i_Component.m_Awoken)
			{
				i_Component.m_Awoken = true;
				Send(i_Component, "Awake");
			}
			Behaviour l_Behaviour = i_Component as Behaviour;
			bool l_Live = i_On && !i_Component.m_Destroyed && (ReferenceEquals(l_Behaviour, null) || l_Behaviour.m_Enabled);
			if (l_Live == i_Component.m_Live)
				return;
			i_Component.m_Live = l_Live;
			Send(i_Component, l_Live ? "OnEnable" : "OnDisable");
		}

		internal static List<GameObject> RunningObjects()
		{
			var l_Found = new List<GameObject>();
			foreach (GameObject l_Root in s_Roots.ToArray())
				CollectRunning(l_Root, l_Found);
			return l_Found;
		}

		static void CollectRunning(GameObject i_Object, List<GameObject> i_Found)
		{
			if (!i_Object.IsRunning)
				return;
			i_Found.Add(i_Object);
			foreach (Transform l_Child in i_Object.transform.m_Children)
				CollectRunning(l_Child.gameObject, i_Found);
		}

		static List<Component> RunningComponents()
		{
			var l_Found = new List<Component>();
			foreach (GameObject l_Object in RunningObjects())
				l_Found.AddRange(l_Object.m_Components);
			return l_Found;
		}

		// Calls a message by name, private ones and base classes included; a method without
		// parameters takes it too (as Unity allows). Returns what the method returns.
		internal static object Send(Component i_Component, string i_Name, params object[] i_Args)
		{
			var l_Key = Tuple.Create(i_Component.GetType(), i_Name);
			if (!s_Methods.TryGetValue(l_Key, out MethodInfo l_Method))
			{
				for (Type l_Type = i_Component.GetType(); l_Method == null && l_Type != null; l_Type = l_Type.BaseType)
					foreach (MethodInfo l_Candidate in l_Type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (l_Candidate.Name == i_Name && (l_Candidate.GetParameters().Length == i_Args.Length || l_Method == null && l_Candidate.GetParameters().Length == 0))
							l_Method = l_Candidate;
				s_Methods[l_Key] = l_Method;
			}
			if (l_Method == null)
				return null;
			// Exceptions thrown by the message reach the caller unwrapped, so one failing Start or
			// Update stops the rest of Frame; Unity instead logs an exception from a script
			// callback and goes on with the other components.
			return l_Method.Invoke(i_Component, BindingFlags.DoNotWrapExceptions, null, l_Method.GetParameters().Length == 0 ? null : i_Args, null);
		}
		#endregion
	}
}
