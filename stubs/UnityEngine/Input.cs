// Stand-in for the Unity engine (the engine is not rebuilt): input, fed by the Host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
	}

	public enum KeyCode
	{
		B,
		Alpha1,
		Alpha2,
		Alpha3,
		Keypad0,
		Keypad1,
		Keypad2,
		UpArrow,
		DownArrow,
		RightArrow,
		LeftArrow,
		// The Android back key.
		Escape,
	}

	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	// A press is seen during the frame it was fed for (Host.Tap, SetMouse, PressKey).
	public static class Input
	{
		internal static Vector3 s_MousePosition;
		internal static int s_PressFrame = -1;
		internal static int s_ReleaseFrame = -1;
		internal static readonly Dictionary<KeyCode, int> s_Keys = new Dictionary<KeyCode, int>();

		public static Touch[] touches { get; internal set; } = new Touch[0];

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Touch GetTouch(int i_Index)
		{
			return touches[i_Index];
		}

		public static Vector3 mousePosition
		{
			get { return s_MousePosition; }
		}

		public static Vector3 acceleration { get; internal set; }

		public static bool GetMouseButton(int i_Button)
		{
			return i_Button == 0 && Host.s_Frame >= s_PressFrame && Host.s_Frame < s_ReleaseFrame;
		}

		public static bool GetMouseButtonDown(int i_Button)
		{
			return i_Button == 0 && Host.s_Frame == s_PressFrame;
		}

		public static bool GetKey(KeyCode i_Key)
		{
			return s_Keys.TryGetValue(i_Key, out int l_Frame) && l_Frame == Host.s_Frame;
		}

		public static bool GetKeyDown(KeyCode i_Key)
		{
			return GetKey(i_Key);
		}
	}
}
