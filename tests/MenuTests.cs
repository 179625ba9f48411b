/*
 * Drives the front end of the program through simulated frames and taps: the start scene's two
 * splashes, main menu navigation, popups and the mission toast. Each class builds its scene
 * through the shared test base, and the navigation and popup classes launch to the main menu in
 * their constructors. Buttons are pressed by their handler names, and the tests read back the
 * current screen, the components they find and those components' texts. Tests about missions first
 * write a config with Managers.WriteMissionConfig, so the mission manager reads a known set of
 * missions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static ApplicationConfig;

public class StartTests : SceneTest
{
	[Fact]
	public void StartGoesThroughBothSplashesToTheMainMenuWithTheSavedProfile()
	{
		// The first session only seeds the profile. It adds and saves 40 coins, then destroys the
		// managers, so the launched scene must read the coins back from disk.
		GameObject l_Root = Managers.Create();
		CurrentUserManager.Instance.AddOrSubtractCoins(40);
		ProfileManager.Instance.SaveAllFiles();
		Managers.Destroy(l_Root);
		Host.Reset();

		// Frames run for a fixed 600 rather than until a screen appears, so the list holds every
		// screen shown along the way. A screen is recorded only when it differs from the last one,
		// so exactly three entries means no screen was skipped or shown twice.
		ApplicationLauncher.CreateScene();
		List<SCREEN> l_Screens = new List<SCREEN>();
		HashSet<AbstractTransition> l_Fades = new HashSet<AbstractTransition>();
		for (int i = 0; i < 600; i++)
		{
			Host.Frame();
			if (l_Screens.Count == 0 || l_Screens[l_Screens.Count - 1] != Screen)
			{
				l_Screens.Add(Screen);
			}
			// Transitions found on root objects are collected into a set each frame, so one
			// transition seen over many frames counts only once toward the six checked below.
			l_Fades.UnionWith(Host.Roots.Select(o => o.GetComponent<AbstractTransition>()).Where(t => t != null));
		}

		Assert.Equal(new[] { SCREEN.SplashScreenGaldavo, SCREEN.SplashScreenClient, SCREEN.MainMenuScreen }, l_Screens);
		Assert.True(l_Fades.Count >= 6);
		Assert.Equal("ios", ApplicationManager.ApplicationData.m_OsType);
		Assert.Equal(40UL, CurrentUserManager.Instance.CurrentCoins);
		Assert.False(UIManager.instance.IsInputLocked());
	}

	[Fact]
	public void ATapSkipsTheSplash()
	{
		// After one second the first splash is still up. The tap must bring the second splash
		// within about 1.2 seconds.
		ApplicationLauncher.CreateScene();
		Host.RunSeconds(1);
		Assert.Equal(SCREEN.SplashScreenGaldavo, Screen);

		Host.Tap(Vector3.zero);
		Host.RunSeconds(1.2f);

		Assert.Equal(SCREEN.SplashScreenClient, Screen);
	}

	[Fact]
	public void ASecondSetOfScreenManagersLeavesTheFirstInCharge()
	{
		Launch();
		// The copy is built inactive and gets its components before activation, so both components
		// start together with a first screen already set.
		GameObject l_Copy = new GameObject("ApplicationLauncher");
		l_Copy.SetActive(false);
		l_Copy.AddComponent<TransitionManager>();
		l_Copy.AddComponent<ApplicationManager>().m_FirstScreen = SCREEN.SplashScreenGaldavo;
		l_Copy.SetActive(true);
		Host.RunSeconds(3);

		// The copy shows no first splash, and the original still answers the help button.
		Assert.Null(Find<SplashScreenGaldavo>());
		Touch("Button_Help_OnClick");
		Assert.Equal(SCREEN.HelpScreen, Screen);
	}
}

public class NavigationTests : SceneTest
{
	public NavigationTests()
	{
		Launch();
	}

	[Fact]
	public void HelpPagesTurnAndBackReturnsToTheMainMenu()
	{
		Touch("Button_Help_OnClick");
		// Index 1 is the help text that changes with the page; turning forward and then back must
		// restore the first page's text.
		string l_First = Texts<HelpScreen>()[1];
		Touch("OnBtnNext");
		string l_Second = Texts<HelpScreen>()[1];
		Touch("OnBtnBack");

		Assert.NotEqual(l_First, l_Second);
		Assert.Equal(l_First, Texts<HelpScreen>()[1]);
		Touch("back");
		Assert.Equal(SCREEN.MainMenuScreen, Screen);
	}

	[Fact]
	public void SettingsTogglesApplyTheMuteFlagsAndCreditsReturnAlongThePath()
	{
		Touch("Button_Settings_OnClick");
		// Posted sounds are cleared after entering settings, so the check sees only what the two
		// toggles post.
		SoundDevice.Posted.Clear();
		Touch("OnMusicTap");
		Touch("OnSfxTap");

		Assert.True(OptionsManager.Instance.mMusicMuted && OptionsManager.Instance.mSoundFXMuted);
		Assert.Contains("stop mus_dr_menu", SoundDevice.Posted);
		Assert.Equal(1, Find<OptionsScreen>().gameObject.GetComponentsInChildren<UIStateToggleBtn>()[0].StateNum);
		Touch("Credits_OnClick");
		// Credits hide the background screen, which must be back once the path returns to the main
		// menu.
		Assert.Null(Find<BackgroundScreen>());
		GameObject[] l_Pages = Find<CreditScreen>().m_CreditsPages;
		Assert.Equal((true, false), (l_Pages[0].activeSelf, l_Pages[1].activeSelf));
		Touch("OnBtnNext");
		Assert.Equal((false, true), (l_Pages[0].activeSelf, l_Pages[1].activeSelf));
		Touch("Button_Back_OnClick");
		Assert.Equal(SCREEN.OptionsScreen, Screen);
		Touch("back");
		Assert.Equal(SCREEN.MainMenuScreen, Screen);
		Assert.NotNull(Find<BackgroundScreen>());
	}

	[Fact]
	public void InputStaysLockedWhileATransitionRuns()
	{
		// Program.Touch returns true when the press is taken. Two frames into the transition input
		// is locked, so the settings press that follows must leave the help screen in place even
		// after three seconds.
		Assert.True(Program.Touch("Button_Help_OnClick"));
		Host.RunFrames(2);

		Assert.True(UIManager.instance.IsInputLocked());
		Program.Touch("Button_Settings_OnClick");
		Host.RunSeconds(3);
		Assert.Equal(SCREEN.HelpScreen, Screen);
	}

	[Fact]
	public void AchievementsShowTheCurrentMissionsAndTheCompletedOnesByPages()
	{
		// Eight first-tier quantity missions, with rewards of 10 to 80, are written before the
		// reset and launch, so the mission manager reads them.
		Managers.WriteMissionConfig(string.Concat(Enumerable.Range(1, 8).Select(i => Managers.Mission(i, "QUANTITY_BASED", 1, i_Reward: 10 * i))));
		Host.Reset();
		Launch();
		MissionManager.Instance.InitMissionSystem();
		// Four missions outside the slots are cheat-unlocked, which gives the completed list four
		// entries.
		foreach (BaseMission l_Mission in MissionManager.Instance.GetAllMissions().Values.Where(m => !m.IsAvailable).Take(4))
		{
			l_Mission.CHEATUnlockMission();
		}

		Touch("Button_Achievements_OnClick");

		string[] l_Texts = Texts<AchievementsScreen>();
		// Each of the three slots shows its description with progress 0/3, where 3 is the default
		// quantity target, plus a reward text that is not a name line.
		for (int i = 0; i < 3; i++)
		{
			Assert.Contains(MissionManager.Instance.GetMissionDescription(i) + " 0/3", l_Texts);
			Assert.Contains(l_Texts, t => !t.StartsWith("Name") && t.Contains(MissionManager.Instance.GetReward(i).ToString()));
		}
		// Completed missions appear as name lines with no progress slash. Four completed missions
		// split into three on the first page and one on the next.
		Assert.Equal(3, l_Texts.Count(t => t.StartsWith("Name") && !t.Contains("/")));
		Touch("OnBtnNext");
		Assert.Single(Texts<AchievementsScreen>(), t => t.StartsWith("Name") && !t.Contains("/"));
	}
}

public class PopupTests : SceneTest
{
	public PopupTests()
	{
		Launch();
	}

	[Fact]
	public void BackClosesTheTopPopupBeforeTheScreenSeesIt()
	{
		Touch("Button_Unlock_OnClick");
		Assert.NotNull(Find<CodePopup>());

		// Back must be taken by the code popup alone: no quit confirmation opens behind it, and no
		// popup stays open.
		Touch("back");

		Assert.Null(Find<CodePopup>());
		Assert.Null(Find<ConfirmPopup>());
		Assert.False(PopupManager.Instance.IsPopupOpen);
	}

	[Fact]
	public void QuitAsksForConfirmation()
	{
		// Back on the main menu asks to quit. No closes the question without a quit request; Yes
		// makes one.
		Touch("back");
		Assert.NotNull(Find<ConfirmPopup>());
		Touch("ButtonNoOnTap");
		Assert.Null(Find<ConfirmPopup>());
		Assert.False(Host.QuitRequested);

		Touch("back");
		Touch("ButtonYesOnTap");

		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void GenericPopupsCallTheirCallbacks()
	{
		List<string> l_Called = new List<string>();
		// One info object serves every button popup, and each popup calls the callback matching
		// the tapped button's position. The three-button taps therefore give 3, 2 and 1, and the
		// two- and one-button popups add 2 and 1.
		PopupManager.SetInfoThreeButton l_Three = new PopupManager.SetInfoThreeButton();
		l_Three.s_Callback1 = () => l_Called.Add("1");
		l_Three.s_Callback2 = () => l_Called.Add("2");
		l_Three.s_Callback3 = () => l_Called.Add("3");
		foreach (string l_Button in new[] { "ButtonThreeOnTap", "ButtonTwoOnTap", "ButtonOneOnTap" })
		{
			PopupManager.Instance.ShowGenericPopup(POPUP.ThreeButtonPopup, l_Three);
			Host.RunSeconds(1);
			Touch(l_Button);
		}
		PopupManager.Instance.ShowGenericPopup(POPUP.TwoButtonPopup, l_Three);
		Host.RunSeconds(1);
		Touch("ButtonTwoOnTap");
		PopupManager.Instance.ShowGenericPopup(POPUP.OneButtonPopup, l_Three);
		Host.RunSeconds(1);
		Touch("ButtonOneOnTap");
		PopupManager.Instance.ShowGenericPopup(POPUP.ConfirmPopup, new PopupManager.SetInfoConfirm("", "Sure?", () => l_Called.Add("yes"), () => l_Called.Add("no"), "YES", "NO"));
		Host.RunSeconds(1);
		Touch("ButtonNoOnTap");
		float l_Progress = 0;
		PopupManager.SetInfoProgress l_Bar = new PopupManager.SetInfoProgress();
		// The progress popup is left to run. Within a second it must call its end callback and
		// close, leaving no popup open.
		l_Bar.s_Callback = () => l_Progress += 0.25f;
		l_Bar.s_CallbackEnd = () => l_Called.Add("end");
		PopupManager.Instance.ShowGenericPopup(POPUP.ProgressPopup, l_Bar);
		Host.RunSeconds(1);

		Assert.Equal(new[] { "3", "2", "1", "2", "1", "no", "end" }, l_Called);
		Assert.False(PopupManager.Instance.IsPopupOpen);
	}

	[Fact]
	public void WaitPopupStaysWhileRequestsArePending()
	{
		// Shows are counted, so two shows need two hides, and the popup stays after the first
		// hide.
		WaitPopup.ShowWaitingPopup();
		WaitPopup.ShowWaitingPopup();
		Host.RunSeconds(1);
		WaitPopup.HideWaitingPopup();
		Host.RunSeconds(1);
		Assert.NotNull(Find<WaitPopup>());

		WaitPopup.HideWaitingPopup();
		Host.RunSeconds(1);

		Assert.Null(Find<WaitPopup>());
	}

	[Fact]
	public void WaitPopupTimesOutWithAnErrorAndShowsAgainOnTheNextRequest()
	{
		WaitPopup.ShowWaitingPopup();
		// After 26 seconds without a hide, the popup is gone and a one-button error is left to
		// dismiss. The next request must show the popup again.
		Host.RunSeconds(26);
		Assert.Null(Find<WaitPopup>());
		Touch("ButtonOneOnTap");

		WaitPopup.ShowWaitingPopup();
		Host.RunSeconds(1);

		Assert.NotNull(Find<WaitPopup>());
		WaitPopup.HideWaitingPopup();
	}
}

public class MissionToastTests : SceneTest
{
	[Fact]
	public void UnlockedMissionSlidesInWithItsTextAndRewardAndLeavesAfterItsTimer()
	{
		// Mission 1 is the only FLY mission and pays 30. The other two missions wait on HEAL, so
		// the FLY report reaches mission 1 alone.
		Managers.WriteMissionConfig(Managers.Mission(1, "QUANTITY_BASED", 1, i_Reward: 30) + Managers.Mission(2, "QUANTITY_BASED", 1, "HEAL") + Managers.Mission(3, "QUANTITY_BASED", 1, "HEAL"));
		Launch();
		MissionManager.Instance.InitMissionSystem();

		// A report of 5 FLY meets the default target of 3 under EQUAL_MORE, which unlocks mission
		// 1 and queues its toast.
		MissionManager.Instance.Notify(MissionConfig.TYPE.QUANTITY_BASED, MissionConfig.GROUP.GLOBAL, new QuantityBasedMissionStruct(MissionConfig.ITEM.FLY, 5, 0));
		Host.RunSeconds(1);

		string[] l_Texts = Texts<MissionNotification>();
		Assert.Contains("Earned1", l_Texts);
		Assert.Contains(l_Texts, t => t.Contains("30"));
		// Six more seconds must see the toast gone and the notification queue empty.
		Host.RunSeconds(6);
		Assert.Null(Find<MissionNotification>());
		Assert.Empty(NotificationManager.Instance.Queue);
	}
}
