using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the game in the console. Each line of standard input is a touch: a handler name taps the
/// button wired to it on the top popup or screen (with an argument, the one whose own argument it
/// is), `back` presses the Android back key, `type TEXT` types into the text field, `tap` touches the
/// screen at its centre or at `tap X Y`, `slash X1 Y1 X2 Y2` drags across it. After each line
/// the open screen, popups, notifications and visible texts are printed. End of input or
/// Application.Quit ends it, and the scene is destroyed as the engine destroys it on quit.
/// </summary>
public static class Program
{
	const float START_SECONDS = 10f;
	const float LINE_SECONDS = 3f;

	public static int Main()
	{
		ApplicationLauncher.CreateScene();
		Host.RunSeconds(START_SECONDS);
		Print();
		string l_Line;
		while (!Host.QuitRequested && (l_Line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + l_Line);
			if (Touch(l_Line.Trim()))
			{
				Host.RunSeconds(LINE_SECONDS);
			}
			Print();
		}
		Host.Reset();
		return 0;
	}

	/// <summary>The top popup's root object or, with no popup open, the screens' root objects.</summary>
	public static List<GameObject> Targets()
	{
		List<GameObject> l_Popups = Host.Roots.Where(o => o.GetComponent<BasePopup>() != null).ToList();
		return l_Popups.Count > 0 ? new List<GameObject> { PopupManager.Instance.TopPopup.gameObject } : Host.Roots.Where(o => o.GetComponent<BaseScreen>() != null).ToList();
	}

	public static bool Touch(string i_Line)
	{
		string[] l_Words = i_Line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (l_Words.Length == 0)
		{
			return false;
		}
		if (l_Words[0] == "back")
		{
			Host.PressKey(KeyCode.Escape);
			return true;
		}
		if (l_Words[0] == "type")
		{
			UITextField l_Field = Targets().SelectMany(o => o.GetComponentsInChildren<UITextField>()).LastOrDefault();
			if (l_Field != null)
			{
				l_Field.Text = l_Words.Length > 1 ? l_Words[1] : string.Empty;
				return true;
			}
			Console.WriteLine("no text field");
			return false;
		}
		if (l_Words[0] == "tap")
		{
			Vector3[] l_At = l_Words.Length > 1 ? Points(l_Words[1], 1) : new[] { new Vector3(Screen.width / 2f, Screen.height / 2f, 0f) };
			if (l_At == null)
			{
				Console.WriteLine("tap, or tap X Y");
				return false;
			}
			Host.Tap(l_At[0]);
			return true;
		}
		if (l_Words[0] == "slash")
		{
			Vector3[] l_At = Points(l_Words.Length > 1 ? l_Words[1] : string.Empty, 2);
			if (l_At == null)
			{
				Console.WriteLine("slash X1 Y1 X2 Y2");
				return false;
			}
			Host.SetMouse(true, l_At[0]);
			Host.Frame();
			Host.SetMouse(true, l_At[1]);
			Host.Frame();
			Host.SetMouse(false, l_At[1]);
			return true;
		}
		string l_Argument = l_Words.Length > 1 ? l_Words[1] : null;
		foreach (GameObject l_Target in Enumerable.Reverse(Targets()))
		{
			UIButton l_Button = l_Target.GetComponentsInChildren<UIButton>().FirstOrDefault(b => b.methodToInvoke == l_Words[0] && (l_Argument == null || b.m_Argument == l_Argument));
			if (l_Button != null)
			{
				l_Button.Tap();
				return true;
			}
			UIStateToggleBtn l_Toggle = l_Target.GetComponentsInChildren<UIStateToggleBtn>().FirstOrDefault(b => b.methodToInvoke == l_Words[0]);
			if (l_Toggle != null)
			{
				l_Toggle.Tap();
				return true;
			}
		}
		Console.WriteLine("no button wired to " + l_Words[0]);
		return false;
	}

	/// <summary>The i_Count screen points that i_Numbers writes, or null unless it holds exactly that many.</summary>
	static Vector3[] Points(string i_Numbers, int i_Count)
	{
		string[] l_Numbers = i_Numbers.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float[] l_Values = new float[l_Numbers.Length];
		if (l_Numbers.Length != i_Count * 2 || !l_Numbers.Select((n, i) => float.TryParse(n, NumberStyles.Float, CultureInfo.InvariantCulture, out l_Values[i])).All(b => b))
		{
			return null;
		}
		return Enumerable.Range(0, i_Count).Select(i => new Vector3(l_Values[2 * i], l_Values[2 * i + 1], 0f)).ToArray();
	}

	static void Print()
	{
		if (ApplicationManager.Instance != null)
		{
			Console.WriteLine("screen: " + ApplicationManager.Instance.CurrentScreen);
		}
		foreach (GameObject l_Root in Host.Roots.Where(o => o.GetComponent<BaseScreen>() != null || o.GetComponent<BasePopup>() != null || o.GetComponent<AbstractNotification>() != null))
		{
			Console.WriteLine("  [" + l_Root.name.Replace("(Clone)", string.Empty) + "]");
			foreach (SpriteText l_Text in l_Root.GetComponentsInChildren<SpriteText>().Where(t => t.IsVisible && !string.IsNullOrEmpty(t.Text)))
			{
				Console.WriteLine("    " + l_Text.Text.Replace("\n", " / "));
			}
			foreach (UITextField l_Field in l_Root.GetComponentsInChildren<UITextField>())
			{
				Console.WriteLine("    [" + l_Field.Text + "]");
			}
			foreach (UIButton l_Button in l_Root.GetComponentsInChildren<UIButton>())
			{
				Console.WriteLine("    (" + l_Button.methodToInvoke + (string.IsNullOrEmpty(l_Button.Text) ? "" : ": " + l_Button.Text) + ")");
			}
			foreach (UIStateToggleBtn l_Toggle in l_Root.GetComponentsInChildren<UIStateToggleBtn>())
			{
				Console.WriteLine("    (" + l_Toggle.methodToInvoke + " " + l_Toggle.StateNum + ")");
			}
		}
	}
}
