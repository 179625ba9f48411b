/*
 * Drives the customisation screen of a launched game through named touches, then checks coins,
 * owned and equipped parts, save files and the analytics events kept in FlurryAgent. Most tests
 * reach the Fire sword panel through OpenFireSword: the Fire code is entered, its popup closed,
 * the sword category chosen and the next part shown. Slot finds a part slot by type and nation in
 * the current user's list. Forget deletes a save file just before the action under test, so a
 * later File.Exists check proves that this action wrote it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static ApplicationConfig;

public class CustomisationTests : SceneTest
{
	/// <summary>
	/// Read on every access, so it always gives the manager instance that exists at that moment.
	/// </summary>
	CurrentUserManager User { get { return CurrentUserManager.Instance; } }

	public CustomisationTests()
	{
		Launch();
	}

	/// <summary>
	/// The user's save file, under Host.PersistentDataPath in its Guess folder.
	/// </summary>
	string UserFile { get { return Path.Combine(Host.PersistentDataPath, "Guess", "user.sav"); } }

	/// <summary>
	/// Deleting an absent file is skipped, so Forget can be called whether or not a save exists
	/// yet.
	/// </summary>
	static void Forget(string i_File)
	{
		if (File.Exists(i_File))
		{
			File.Delete(i_File);
		}
	}

	/// <summary>
	/// List.Find returns the first slot matching both type and nation, or null when none matches.
	/// </summary>
	UpgradableItem Slot(PartItem.TYPEITEM i_Type, GlobalStat.NATION i_Nation)
	{
		return User.m_UpgradableItems.Find(i => i.m_TypeItem == i_Type && i.m_Nation == i_Nation);
	}

	/// <summary>Customisation, with Fire unlocked by its code and the Fire sword on the panel.</summary>
	void OpenFireSword()
	{
		Touch("Button_Game_OnClick");
		// Entering a code brings up a one-button popup, which the next touch closes.
		EnterCode(m_CODE_FireDragon);
		Touch("ButtonOneOnTap");
		Touch("OnSwordSelect");
		Touch("OnBtnNext");
	}

	[Fact]
	public void MainMenuShowsTheHeroNameRiderAndDragon()
	{
		MainMenuScreen l_Menu = Find<MainMenuScreen>();

		Assert.Contains("Fire", Texts<MainMenuScreen>());
		Assert.Same(l_Menu.m_RefObject3D.transform, User.PlayerHero.transform.parent);
		Assert.Same(l_Menu.m_RefObject3D.transform, User.PlayerDragon.transform.parent);
		Assert.NotNull(User.PlayerHero.GetComponent<HeroCustom>().m_CurrentAnimator);
	}

	[Fact]
	public void CategoriesSwitchThePagesAndEquippingUpdatesTheStats()
	{
		Touch("Button_Game_OnClick");
		Assert.Contains("1/4", Texts<CustomisationScreen>());
		Touch("OnSwordSelect");
		Assert.Contains("1/5", Texts<CustomisationScreen>());
		Assert.Contains("+1", Texts<CustomisationScreen>());
		Touch("OnShieldSelect");
		Assert.Contains("1/4", Texts<CustomisationScreen>());

		Touch("OnRiderSelect");
		Touch("OnBtnNext");

		Assert.Equal(GlobalStat.NATION.Ice, User.CurrentHero.m_InfoStat.m_Nation);
		string[] l_Texts = Texts<CustomisationScreen>();
		// The range [..3] takes the screen's first three texts in order. The middle one must be
		// the current hero's attack plus one, the "+1" that the sword page showed.
		Assert.Equal(new[] { "110", (User.CurrentHero.m_InfoStat.m_Atk + 1).ToString(), "15" }, l_Texts[..3]);
	}

	[Fact]
	public void BuyingAnAffordablePartOwnsEquipsAndSavesIt()
	{
		OpenFireSword();
		User.AddOrSubtractCoins(500);
		Forget(UserFile);
		Touch("OnBtnUnlock");
		Touch("ButtonNoOnTap");
		// Answering No leaves the 500 added coins untouched.
		Assert.Equal(500UL, User.CurrentCoins);

		Touch("OnBtnUnlock");
		// The events are cleared just before the purchase is confirmed, so the check below can
		// only pass on an event recorded by that purchase.
		FlurryAgent.Instance.m_Events.Clear();
		Touch("ButtonYesOnTap");

		PartItem l_Sword = Slot(PartItem.TYPEITEM.Weapon, GlobalStat.NATION.Fire).GetPartItem(0);
		// 500 coins minus the sword's cost of 150 leaves 350, and 150 is counted as spent.
		Assert.Equal((350UL, 150UL), (User.CurrentCoins, User.TotalCoinsSpent));
		Assert.Contains(Texts<OneButtonPopup>(), t => t.Contains("yours"));
		Assert.Contains(Texts<CustomisationScreen>(), t => t.EndsWith(" 350"));
		Assert.True(l_Sword.m_InfoStat.m_Posseded && l_Sword.m_InfoStat.m_Equiped);
		Assert.True(File.Exists(UserFile));
		Assert.Contains(FlurryAgent.Instance.m_Events, e => e.Key == "Shop Purchase");
	}

	[Fact]
	public void BuyingAPartThePlayerCannotAffordChangesNothing()
	{
		OpenFireSword();

		Touch("OnBtnUnlock");
		Touch("ButtonYesOnTap");

		Assert.Contains(Texts<OneButtonPopup>(), t => t.Contains("enough"));
		// No coins were added, so the purchase fails: the sword stays unowned and BaseSword stays
		// equipped.
		Assert.False(Slot(PartItem.TYPEITEM.Weapon, GlobalStat.NATION.Fire).GetPartItem(0).m_InfoStat.m_Posseded);
		Assert.Equal("BaseSword", User.GetCurrentEquip(PartItem.TYPEITEM.Weapon).m_IdName);
	}

	[Fact]
	public void UpgradeShowsBothLevelsAndBuysTheNextUntilTheLast()
	{
		OpenFireSword();
		// 600 coins: 450 are left after the 150 sword, and the 400 upgrade then leaves 50, as
		// checked below.
		User.AddOrSubtractCoins(600);
		Touch("OnBtnUnlock");
		Touch("ButtonYesOnTap");
		Touch("ButtonOneOnTap");

		Touch("OnBtnUpgrade");
		string[] l_Texts = Texts<UpgradePopup>();
		Assert.Contains("+3", l_Texts);
		Assert.Contains("+6", l_Texts);
		Assert.Contains(Find<UpgradePopup>().gameObject.GetComponentsInChildren<UIButton>(), b => b.Text.EndsWith("400"));
		Touch("OnBtnUnlock");
		Touch("ButtonYesOnTap");

		Assert.Equal(50UL, User.CurrentCoins);
		Assert.Equal(1, Slot(PartItem.TYPEITEM.Weapon, GlobalStat.NATION.Fire).GetCurrentUpgrade());
		Touch("ButtonOneOnTap");
		// The upgrade button is found by the method it invokes. At the last level it is disabled
		// and shows Max.
		UIButton l_Upgrade = Find<CustomisationScreen>().gameObject.GetComponentsInChildren<UIButton>().First(b => b.methodToInvoke == "OnBtnUpgrade");
		Assert.Equal((UIButton.CONTROL_STATE.DISABLED, "Max"), (l_Upgrade.controlState, l_Upgrade.Text));
	}

	[Fact]
	public void InfoPopupShowsThePartNameAndDescription()
	{
		OpenFireSword();

		Touch("OnBtnInfos");

		string[] l_Texts = Texts<ShopPopup>();
		Assert.Contains("Flame Sword", l_Texts);
		Assert.Contains("A flame sword of the Fire nation. Raises attack.", l_Texts);
	}

	[Fact]
	public void EachCodeUnlocksItsOwnNationAndAWrongCodeNone()
	{
		EnterCode("wrong");
		Assert.Contains(Texts<OneButtonPopup>(), t => t.Contains("Wrong"));
		// A wrong code leaves every slot locked, except those of nation None.
		Assert.All(User.m_UpgradableItems.Where(i => i.m_Nation != GlobalStat.NATION.None), i => Assert.True(i.m_Locked));
		Touch("ButtonOneOnTap");
		string l_Inventory = Path.Combine(Host.PersistentDataPath, "Guess", "inventory.sav");

		foreach ((string l_Code, GlobalStat.NATION l_Nation) in new[] { (m_CODE_RockDragon, GlobalStat.NATION.Rock), (m_CODE_StormDragon, GlobalStat.NATION.Storm), (m_CODE_IceDragon, GlobalStat.NATION.Ice), (m_CODE_FireDragon, GlobalStat.NATION.Fire) })
		{
			// The inventory save and the events are reset on each pass, so each pass's checks see
			// only its own code's effects.
			Forget(l_Inventory);
			FlurryAgent.Instance.m_Events.Clear();
			EnterCode(l_Code);
			Touch("ButtonOneOnTap");

			Assert.False(Slot(PartItem.TYPEITEM.Shield, l_Nation).m_Locked);
			Assert.True(File.Exists(l_Inventory));
			// Single also requires exactly one Code Entry event. Its "1" entry holds the code that
			// was typed.
			Assert.Equal(l_Code, FlurryAgent.Instance.m_Events.Single(e => e.Key == "Code Entry").Value["1"]);
		}
	}

	[Fact]
	public void PlayWithAPlayablePartLoadsTheLevelAndWithALockedOneExplains()
	{
		Touch("Button_Game_OnClick");
		Touch("OnSwordSelect");
		Touch("OnBtnNext");
		Touch("Button_Play_OnClick");
		// The sword was chosen without its nation's code, and Play gives a popup instead of a
		// level.
		Assert.NotNull(Find<OneButtonPopup>());
		Touch("ButtonOneOnTap");
		Touch("OnBtnBack");
		Forget(UserFile);

		Touch("Button_Play_OnClick");
		// Three seconds of frames let the level load finish and the user file be written.
		Host.RunSeconds(3);

		Assert.Equal("Level_00", Application.loadedLevelName);
		Assert.True(File.Exists(UserFile));
	}

	[Fact]
	public void BackFromCustomisationReturnsToTheMainMenu()
	{
		Touch("Button_Game_OnClick");

		Touch("back");

		Assert.Equal(SCREEN.MainMenuScreen, Screen);
	}
}
