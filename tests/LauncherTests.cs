/*
 * Runs the whole Launcher with scripted standard input, one command per line, and returns
 * everything it printed for the tests to search. Run swaps Console.In and Console.Out, and the
 * finally block restores them even when Main throws. The sessions of one test share its save
 * folder, so a later session sees what an earlier one saved.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static ApplicationConfig;

/// <summary>
/// Whole sessions of the Launcher, its input given as standard input, on the test's save folder.
/// </summary>
public class LauncherTests : GameTest
{
	static string Run(string i_Input)
	{
		TextReader l_In = Console.In;
		TextWriter l_Out = Console.Out;
		StringWriter l_Session = new StringWriter();
		Console.SetIn(new StringReader(i_Input));
		Console.SetOut(l_Session);
		try
		{
			Program.Main();
		}
		finally
		{
			Console.SetIn(l_In);
			Console.SetOut(l_Out);
		}
		return l_Session.ToString();
	}

	[Fact]
	public void QuittingFromTheMainMenuKeepsTheOptionsAndEndsTheSession()
	{
		// Music is toggled in the settings, and the second back asks to quit, which Yes confirms.
		// The second session shows that the option was saved.
		string l_First = Run("Button_Settings_OnClick\nOnMusicTap\nback\nback\nButtonYesOnTap\n");
		Assert.EndsWith("[flurry] session ended" + Environment.NewLine, l_First);

		string l_Second = Run("Button_Settings_OnClick\n");

		Assert.DoesNotContain("play mus_dr_menu", l_Second);
		Assert.Contains("(OnMusicTap 1)", l_Second);
	}

	[Fact]
	public void AMissionCompletedInTheShopShowsItsToast()
	{
		// Mission 1 asks for one weapon bought. The managers save coins and missions, then Reset,
		// so the session starts from those files alone.
		Managers.WriteMissionConfig(Managers.Mission(1, "QUANTITY_BASED", 1, "BUY_WEAPON", 1) + Managers.Mission(2, "QUANTITY_BASED", 1, "HEAL") + Managers.Mission(3, "QUANTITY_BASED", 1, "HEAL"));
		Managers.Create();
		CurrentUserManager.Instance.AddOrSubtractCoins(500);
		ProfileManager.Instance.SaveAllFiles();
		Host.Reset();

		string l_Session = Run("Button_Game_OnClick\nButton_Unlock_OnClick\ntype " + m_CODE_FireDragon + "\nButtonValidationOnTap\nButtonOneOnTap\nOnSwordSelect\nOnBtnNext\nOnBtnUnlock\nButtonYesOnTap\n");

		// Only the output after the last confirmed purchase is searched, so the toast must come
		// from that purchase.
		Assert.Contains("  [MissionNotification]" + Environment.NewLine + "    Earned1", l_Session.Substring(l_Session.LastIndexOf("> ButtonYesOnTap")));
	}

	[Fact]
	public void PlayLoadsTheLevelWhoseRunTheScreenTapStartsAndPauseQuitsToTheMainMenu()
	{
		// Splitting at each "> " prompt leaves the output before the first command at index 0, so
		// step i is the output of the i-th command.
		string[] l_Steps = Run("Button_Game_OnClick\nButton_Play_OnClick\ntap\nslash 50 100 150 100\nslash 50\nButtonPauseOnClick\nCancel_OnClick\nButtonPauseOnClick\nQuit_OnClick\nButtonYesOnTap\n").Split(Environment.NewLine + "> ");
		// Reads the first number printed before " km" in a step's output.
		float Km(int i_Step) => float.Parse(Regex.Match(l_Steps[i_Step], @"([0-9.]+) km").Groups[1].Value, CultureInfo.InvariantCulture);

		Assert.Matches(@"\[HUDGameScreen\]\n.*\n    0\.0 km\n[\s\S]*\[StartPopup\]", l_Steps[2]);
		Assert.Contains("[sound] play mus_dr_game", l_Steps[3]);
		// "slash 50" lacks coordinates, so the launcher prints its usage.
		Assert.Contains("slash X1 Y1 X2 Y2", l_Steps[5]);
		Assert.Contains("[PausePopup]", l_Steps[6]);
		// The distance after Cancel resumes the run is greater than just after the start tap.
		Assert.True(Km(7) > Km(3));
		Assert.Contains("[PausePopup]", l_Steps[8]);
		Assert.Contains("screen: MainMenuScreen", l_Steps[10]);
	}
}
