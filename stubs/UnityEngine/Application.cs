// Stand-in for the Unity engine (the engine is not rebuilt): application, scenes, screen and log.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate { get; set; }
		public static bool runInBackground { get; set; }
		public static string loadedLevelName { get; internal set; } = "";

		// UNITY_DATA_PATH, else the program's folder (Host.DataPath overrides).
		public static string dataPath
		{
			get { return Host.DataPath; }
		}

		// UNITY_PERSISTENT_DATA_PATH, else "persistent" beside the program (Host.PersistentDataPath overrides).
		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory(Host.PersistentDataPath).FullName; }
		}

		// Scene files are not written: the load, at the start of the next frame, destroys what is
		// not kept, makes the objects registered for that scene and sends OnLevelWasLoaded.
		public static void LoadLevel(string i_Name)
		{
			LoadLevelAsync(i_Name);
		}

		public static AsyncOperation LoadLevelAsync(string i_LevelName)
		{
			var l_Operation = new AsyncOperation();
			Host.s_Levels.Add(Tuple.Create(i_LevelName, l_Operation));
			return l_Operation;
		}

		public static void OpenURL(string i_Url)
		{
			Debug.Log("Application.OpenURL: " + i_Url);
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Host.QuitRequested = true;
		}
	}

	public class AsyncOperation
	{
		internal bool m_Done;
	}

	public enum ScreenOrientation
	{
		LandscapeLeft = 3,
		LandscapeRight = 4,
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
	}

	public static class QualitySettings
	{
		// Nothing is rendered.
		public static void SetQualityLevel(int i_Index)
		{
		}
	}

	// Writes to standard output.
	public static class Debug
	{
		public static void Log(object i_Message)
		{
			Console.WriteLine(i_Message);
		}
	}
}
