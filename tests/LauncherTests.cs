using System;
using System.IO;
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
		string l_First = Run("Button_Settings_OnClick\nOnMusicTap\nback\nback\nButtonYesOnTap\n");
		Assert.EndsWith("[flurry] session ended" + Environment.NewLine, l_First);

		string l_Second = Run("Button_Settings_OnClick\n");

		Assert.DoesNotContain("play mus_dr_menu", l_Second);
		Assert.Contains("(OnMusicTap 1)", l_Second);
	}

	[Fact]
	public void AMissionCompletedInTheShopShowsItsToast()
	{
		Managers.WriteMissionConfig(Managers.Mission(1, "QUANTITY_BASED", 1, "BUY_WEAPON", 1) + Managers.Mission(2, "QUANTITY_BASED", 1, "HEAL") + Managers.Mission(3, "QUANTITY_BASED", 1, "HEAL"));
		Managers.Create();
		CurrentUserManager.Instance.AddOrSubtractCoins(500);
		ProfileManager.Instance.SaveAllFiles();
		Host.Reset();

		string l_Session = Run("Button_Game_OnClick\nButton_Unlock_OnClick\ntype " + m_CODE_FireDragon + "\nButtonValidationOnTap\nButtonOneOnTap\nOnSwordSelect\nOnBtnNext\nOnBtnUnlock\nButtonYesOnTap\n");

		Assert.Contains("  [MissionNotification]" + Environment.NewLine + "    Earned1", l_Session.Substring(l_Session.LastIndexOf("> ButtonYesOnTap")));
	}
}
