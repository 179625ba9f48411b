/*
 * Checks what the user profile keeps across a save and a new set of managers: coins, scores,
 * levels, items, hero, options and mission progress. It also checks that a missing or shortened
 * user file resets the data, and it tests CurrentUserManager's coin, item and level rules. A last
 * class covers mute flags applied to posted sounds, string lookup and resource loading through
 * callbacks. Saved state is checked by saving all files, resetting the host or destroying the
 * managers, and then creating the managers again.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static ApplicationConfig;

public class ProfileTests : SceneTest
{
	CurrentUserManager User { get { return CurrentUserManager.Instance; } }

	/// <summary>
	/// Looks up the upgradable slot by type and nation and takes its part at the given level. Find
	/// gives null when no slot matches, so a wrong pair throws at GetPartItem.
	/// </summary>
	PartItem Slot(PartItem.TYPEITEM i_Type, GlobalStat.NATION i_Nation, int i_Level)
	{
		return User.m_UpgradableItems.Find(i => i.m_TypeItem == i_Type && i.m_Nation == i_Nation).GetPartItem(i_Level);
	}

	[Fact]
	public void ProfileSurvivesASaveAndAFreshSetOfManagers()
	{
		// Mission 1 targets 5 FLY, so the later report of 2 leaves it at 2/5, which must survive
		// the reload.
		Managers.WriteMissionConfig(Managers.Mission(1, "QUANTITY_BASED", 1, i_Quantity: 5) + Managers.Mission(2, "QUANTITY_BASED", 1) + Managers.Mission(3, "QUANTITY_BASED", 1));
		Launch();
		Touch("Button_Game_OnClick");
		EnterCode(m_CODE_IceDragon);
		User.AddOrSubtractCoins(1000);
		// One completed level of 420 sets both the high score and the total metres to 420.
		User.CompleteLevel(420);
		User.ReachLevel(3);
		User.BuyItem(Slot(PartItem.TYPEITEM.Shield, GlobalStat.NATION.Ice, 0));
		User.ChangeHeroInfo(GlobalStat.NATION.Ice);
		OptionsManager.Instance.mMusicMuted = true;
		MissionManager.Instance.Notify(MissionConfig.TYPE.QUANTITY_BASED, MissionConfig.GROUP.GLOBAL, new QuantityBasedMissionStruct(MissionConfig.ITEM.FLY, 2, 0));
		ProfileManager.Instance.SaveAllFiles();
		Host.Reset();

		Managers.Create();

		// The 1000 added coins read 900 after the code, the purchase and the hero change. The
		// levels, metres and hero carry over as well.
		Assert.Equal((900UL, 420f, 420f, 3), (User.CurrentCoins, User.HighScore, User.TotalMeter, User.GetMaxLevelReached()));
		Assert.Equal(GlobalStat.NATION.Ice, User.CurrentHero.m_InfoStat.m_Nation);
		PartItem l_Shield = Slot(PartItem.TYPEITEM.Shield, GlobalStat.NATION.Ice, 0);
		// The bought Ice shield is owned, equipped and unlocked, while the Fire shield of the same
		// level stays locked.
		Assert.Equal((true, true, false), (l_Shield.m_InfoStat.m_Posseded, l_Shield.m_InfoStat.m_Equiped, l_Shield.m_InfoStat.m_Lock));
		Assert.True(Slot(PartItem.TYPEITEM.Shield, GlobalStat.NATION.Fire, 0).m_InfoStat.m_Lock);
		Assert.Equal((true, false), (OptionsManager.Instance.mMusicMuted, OptionsManager.Instance.mSoundFXMuted));
		Assert.Equal("2/5", MissionManager.Instance.GetMissionBySaveID(1).TextProgress);
	}

	[Fact]
	public void MissingOrOlderUserFileResetsItsData()
	{
		GameObject l_Root = Managers.Create();
		User.AddOrSubtractCoins(300);
		ProfileManager.Instance.SaveAllFiles();
		Managers.Destroy(l_Root);
		// The user file lies in the Guess profile folder under the persistent data path.
		string l_UserFile = Path.Combine(Host.PersistentDataPath, "Guess", "user.sav");
		byte[] l_Saved = File.ReadAllBytes(l_UserFile);
		// The same file cut short, as an older layout would be.
		File.WriteAllBytes(l_UserFile, l_Saved[..(l_Saved.Length - 20)]);

		// A file cut 20 bytes short resets the data: coins read 0 and the level reached reads -1.
		// A deleted file also starts from zero, and all 13 item slots load again.
		l_Root = Managers.Create();
		Assert.Equal(0UL, User.CurrentCoins);
		Assert.Equal(-1, User.GetMaxLevelReached());
		Managers.Destroy(l_Root);

		File.Delete(l_UserFile);
		Managers.Create();
		Assert.Equal(0UL, User.CurrentCoins);
		Assert.Equal(13, User.m_UpgradableItems.Count);
	}
}

public class CoinsAndItemsTests : GameTest
{
	CurrentUserManager User { get { return CurrentUserManager.Instance; } }

	public CoinsAndItemsTests()
	{
		// SPEND_COINS and BUY_SHIELD both pay a reward of 0, so completing them adds nothing to
		// the balances these tests check.
		Managers.WriteMissionConfig(Managers.Mission(1, "QUANTITY_BASED", 1, "SPEND_COINS", 40, i_Reward: 0) + Managers.Mission(2, "QUANTITY_BASED", 1, "BUY_SHIELD", 1, i_Reward: 0) + Managers.Mission(3, "QUANTITY_BASED", 1, "HEAL"));
		Managers.Create();
		MissionManager.Instance.InitMissionSystem();
	}

	PartItem Slot(PartItem.TYPEITEM i_Type, GlobalStat.NATION i_Nation, int i_Level)
	{
		return User.m_UpgradableItems.Find(i => i.m_TypeItem == i_Type && i.m_Nation == i_Nation).GetPartItem(i_Level);
	}

	[Fact]
	public void SubtractingCoinsReportsTheSpendAndRaisesTheCoinEvent()
	{
		List<int> l_Shown = new List<int>();
		Callback<int> l_Listener = i => l_Shown.Add(i);
		// The listener is removed in finally, so a failed step cannot leave it attached to the
		// static event for later tests.
		CurrentUserManager.CallbackCurrentCoins += l_Listener;
		try
		{
			User.AddOrSubtractCoins(100);
			User.AddOrSubtractCoins(-30);
		}
		finally
		{
			CurrentUserManager.CallbackCurrentCoins -= l_Listener;
		}

		// The event carries the balance after each change, 100 and then 70, and the 30 spent moves
		// the SPEND_COINS mission to 30/40.
		Assert.Equal(new[] { 100, 70 }, l_Shown);
		Assert.Equal("30/40", MissionManager.Instance.GetMissionBySaveID(1).TextProgress);
	}

	[Fact]
	public void InventoryLoadsIntoItsSlots()
	{
		Assert.Equal(13, User.m_UpgradableItems.Count);
		Assert.Equal(2, User.m_UpgradableItems.Find(i => i.m_TypeItem == PartItem.TYPEITEM.Flag && i.m_Nation == GlobalStat.NATION.Rock).m_Upgrades.Count);
		Assert.Equal("BaseSword", User.GetCurrentEquip(PartItem.TYPEITEM.Weapon).m_IdName);
	}

	[Fact]
	public void BuyingWithoutEnoughCoinsChangesNothing()
	{
		// 10 coins cannot pay for the Fire sword. BuyItem returns false, and coins, spending,
		// ownership and the equipped weapon all stay unchanged.
		User.AddOrSubtractCoins(10);
		PartItem l_Sword = Slot(PartItem.TYPEITEM.Weapon, GlobalStat.NATION.Fire, 0);

		Assert.False(User.BuyItem(l_Sword));

		Assert.Equal((10UL, 0UL), (User.CurrentCoins, User.TotalCoinsSpent));
		Assert.False(l_Sword.m_InfoStat.m_Posseded);
		Assert.Equal("BaseSword", User.GetCurrentEquip(PartItem.TYPEITEM.Weapon).m_IdName);
	}

	[Fact]
	public void HeroStatsIncludeTheEquippedItems()
	{
		User.ChangeHeroInfo(GlobalStat.NATION.Rock);
		int l_HeroAtk = User.CurrentHero.m_InfoStat.m_Atk;

		// The generated stat keeps the hero's nation and adds the equipped weapon's attack to the
		// hero's own attack.
		GlobalStat l_Stat = User.CurrentHero.GenerateBaseStat();

		Assert.Equal(GlobalStat.NATION.Rock, l_Stat.m_Nation);
		Assert.Equal(l_HeroAtk + User.GetCurrentEquip(PartItem.TYPEITEM.Weapon).m_InfoStat.m_Atk, l_Stat.m_Atk);
	}

	[Fact]
	public void LevelResultsKeepTheBest()
	{
		// CompleteLevel returns true only for a new high score. After 300 and then 200, the high
		// score stays 300 while total metres sum to 500, and ReachLevel keeps the highest level,
		// 4.
		Assert.True(User.CompleteLevel(300));
		Assert.False(User.CompleteLevel(200));
		User.ReachLevel(4);
		User.ReachLevel(2);

		Assert.Equal((300f, 500f, 4), (User.HighScore, User.TotalMeter, User.GetMaxLevelReached()));
	}
}

public class OptionsStringsAndDataTests : GameTest
{
	[Fact]
	public void MuteFlagsAreSavedAndAppliedToEverySoundType()
	{
		GameObject l_Root = Managers.Create();
		// The sound-effect mute is saved and reloaded, and with it set only the music event is
		// posted.
		OptionsManager.Instance.mSoundFXMuted = true;
		OptionsManager.Instance.ApplySoundsOptions();
		ProfileManager.Instance.SaveAllFiles();
		Managers.Destroy(l_Root);
		Managers.Create();
		SoundDevice.Posted.Clear();

		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.ui_wcisc_btn);
		FabricManagerExt.Instance.StartMusic(FabricManagerExt.SoundEvent.mus_dr_menu);

		Assert.True(OptionsManager.Instance.mSoundFXMuted);
		Assert.Equal(new[] { "play mus_dr_menu" }, SoundDevice.Posted);

		// With the flags swapped, only the sound effect is posted.
		OptionsManager.Instance.mSoundFXMuted = false;
		OptionsManager.Instance.mMusicMuted = true;
		OptionsManager.Instance.ApplySoundsOptions();
		SoundDevice.Posted.Clear();
		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.ui_wcisc_btn);
		FabricManagerExt.Instance.StartMusic(FabricManagerExt.SoundEvent.mus_dr_game);
		Assert.Equal(new[] { "play ui_wcisc_btn" }, SoundDevice.Posted);
	}

	[Fact]
	public void StringsComeFromTheTableAndUnknownKeysComeBack()
	{
		new GameObject().AddComponent<LocalizationManager>();

		// A known key returns its table text, and an unknown key comes back as it was given.
		Assert.Equal("{0} km", LocalizationManager.Instance.GetString("HUD_Km"));
		Assert.Equal("No_Such_Key", LocalizationManager.Instance.GetString("No_Such_Key"));
	}

	[Fact]
	public void DataLoadCallsBackWithTheResourceOrNull()
	{
		new GameObject().AddComponent<ResourcesManager>();
		// The frame after adding the manager lets it start before any load is made.
		Host.Frame();
		List<Object> l_Loaded = new List<Object>();

		// The existing Inventory asset reaches its callback as a TextAsset, and the missing
		// texture reaches its callback as null.
		Data.Load("Info", "Inventory", typeof(TextAsset), (i_Id, i_Object) => l_Loaded.Add(i_Object), "inv");
		Data.Load("Info", "Nothing", typeof(Texture2D), (i_Id, i_Object) => l_Loaded.Add(i_Object));

		Assert.IsType<TextAsset>(l_Loaded[0]);
		Assert.Null(l_Loaded[1]);
	}

	[Fact]
	public void ABundleClosedAfterItsLoadOpensAgainForTheNextLoad()
	{
		new GameObject().AddComponent<ResourcesManager>();
		Host.Frame();
		// The asset is registered in a bundle. The first load passes true, and the second load
		// must still be called back after that.
		ResourcesManager.Instance.Add("Info_Inventory", "InfoBundle", 1);
		List<string> l_Loaded = new List<string>();

		Data.Load("Info", "Inventory", typeof(TextAsset), (i_Id, i_Object) => l_Loaded.Add(i_Id), "first", true);
		Host.Frame();
		Data.Load("Info", "Inventory", typeof(TextAsset), (i_Id, i_Object) => l_Loaded.Add(i_Id), "second");
		Host.RunFrames(2);

		Assert.Equal(new[] { "first", "second" }, l_Loaded);
	}
}
