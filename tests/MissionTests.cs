/*
 * Checks the mission system against configs written just before each test. The tests cover three
 * slots filled from the first tier, quantity and level reports moving progress by each mission's
 * objective, reward and notification on unlock, the refill from the next tier, and saved or
 * exported data. Start writes the config, creates the managers and inits the mission system in
 * that order, because the manager reads the binary file the write produces. Quantity wraps one
 * global quantity report.
 */
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
	MissionManager Missions { get { return MissionManager.Instance; } }

	void Start(string i_Missions)
	{
		Managers.WriteMissionConfig(i_Missions);
		Managers.Create();
		Missions.InitMissionSystem();
	}

	void Quantity(MissionConfig.ITEM i_Item, float i_Quantity, int i_Level = 0)
	{
		Missions.Notify(MissionConfig.TYPE.QUANTITY_BASED, MissionConfig.GROUP.GLOBAL, new QuantityBasedMissionStruct(i_Item, i_Quantity, i_Level));
	}

	[Fact]
	public void ThreeSlotsAreFilledFromTheFirstTier()
	{
		Start(Managers.Mission(1, "QUANTITY_BASED", 1) + Managers.Mission(2, "QUANTITY_BASED", 1) + Managers.Mission(3, "LEVEL_COMPLETION", 1)
			+ Managers.Mission(4, "QUANTITY_BASED", 1) + Managers.Mission(5, "QUANTITY_BASED", 2));

		// Five missions load, but only three are placed in slots. Mission 5, the only tier-2
		// mission, stays out.
		Assert.Equal(5, Missions.GetMissionCount());
		Assert.Equal(3, Missions.GetAllMissions().Values.Count(m => m.IsAvailable));
		Assert.All(Enumerable.Range(0, 3), i => Assert.StartsWith("Name", Missions.GetMissionDescription(i)));
		Assert.False(Missions.GetMissionBySaveID(5).IsAvailable);
	}

	[Fact]
	public void WhenRandomPicksFailTheFallbackFillsOnlyItsSlot()
	{
		// Few first-tier missions among many others, so the random picks miss and the fallback runs.
		StringBuilder l_Xml = new StringBuilder();
		for (int i = 1; i <= 6; i++)
		{
			l_Xml.Append(Managers.Mission(i, "QUANTITY_BASED", 1));
		}
		// 2994 tier-2 missions stand against 6 tier-1 missions. The fallback must still leave
		// exactly three missions available, no more.
		for (int i = 7; i <= 3000; i++)
		{
			l_Xml.Append(Managers.Mission(i, "QUANTITY_BASED", 2));
		}

		Start(l_Xml.ToString());

		Assert.Equal(3, Missions.GetAllMissions().Values.Count(m => m.IsAvailable));
	}

	[Fact]
	public void QuantityMissionsMoveByTheirRules()
	{
		Start(Managers.Mission(1, "QUANTITY_BASED", 1, "FLY", 10, "EQUAL_MORE", true)
			+ Managers.Mission(2, "QUANTITY_BASED", 1, "HEAL", 10, "EQUAL", false)
			+ Managers.Mission(3, "QUANTITY_BASED", 1, "DEFEAT_ENEMIES", 2, "MORE", true, 2));

		// Mission 1 is incremental, so 4 + 4 reads 8/10 and it stays locked below 10.
		Quantity(MissionConfig.ITEM.FLY, 4);
		Quantity(MissionConfig.ITEM.FLY, 4);
		// Mission 2 is not incremental, so the report of 7 replaces the 4 and reads 7/10. Under
		// EQUAL, only a report of exactly 10 unlocks it.
		Quantity(MissionConfig.ITEM.HEAL, 4);
		Quantity(MissionConfig.ITEM.HEAL, 7);
		// Mission 3 counts only reports at level 2. The level-1 report of 5 is ignored, and the 2
		// reaches 2/2, but MORE needs more than 2, so one further report gives 3 and unlocks it.
		Quantity(MissionConfig.ITEM.DEFEAT_ENEMIES, 5, 1);
		Quantity(MissionConfig.ITEM.DEFEAT_ENEMIES, 2, 2);

		Assert.Equal(("8/10", "7/10", "2/2"), (Missions.GetMissionBySaveID(1).TextProgress, Missions.GetMissionBySaveID(2).TextProgress, Missions.GetMissionBySaveID(3).TextProgress));
		Quantity(MissionConfig.ITEM.HEAL, 10);
		Quantity(MissionConfig.ITEM.DEFEAT_ENEMIES, 1, 2);
		Assert.True(Missions.GetMissionBySaveID(2).Unlocked);
		Assert.True(Missions.GetMissionBySaveID(3).Unlocked);
		Assert.False(Missions.GetMissionBySaveID(1).Unlocked);
	}

	[Theory]
	[InlineData("LESS", 4, false)]
	[InlineData("EQUAL_LESS", 4, true)]
	public void EachObjectiveComparesTheQuantityWithTheTarget(string i_Objective, float i_Quantity, bool i_Unlocked)
	{
		// The target is 4: LESS rejects a report of 4, while EQUAL_LESS accepts it. The other two
		// missions fill the remaining slots.
		Start(Managers.Mission(1, "QUANTITY_BASED", 1, "FLY", 4, i_Objective, false) + Managers.Mission(2, "QUANTITY_BASED", 1) + Managers.Mission(3, "QUANTITY_BASED", 1));

		Quantity(MissionConfig.ITEM.FLY, i_Quantity);

		Assert.Equal(i_Unlocked, Missions.GetMissionBySaveID(1).Unlocked);
	}

	[Fact]
	public void UnlockedMissionPaysItsRewardQueuesItsNotificationAndItsSlotMovesToTheNextTier()
	{
		Start(Managers.Mission(1, "LEVEL_COMPLETION", 1, i_Level: 2, i_Reward: 75) + Managers.Mission(2, "QUANTITY_BASED", 1) + Managers.Mission(3, "QUANTITY_BASED", 1)
			+ Managers.Mission(4, "QUANTITY_BASED", 2));
		BaseMission l_Mission = Missions.GetMissionBySaveID(1);
		// The slot is read before the unlock, because the mission's own Slot becomes -1 once the
		// mission leaves it.
		int l_Slot = l_Mission.Slot;

		// A level-1 completion does not meet this level-2 mission. Level 2 unlocks it, which pays
		// 75 coins and queues its earned text.
		Missions.Notify(MissionConfig.TYPE.LEVEL_COMPLETION, MissionConfig.GROUP.GLOBAL, new LevelCompletionMissionStruct(1));
		Assert.False(l_Mission.Unlocked);
		Missions.Notify(MissionConfig.TYPE.LEVEL_COMPLETION, MissionConfig.GROUP.GLOBAL, new LevelCompletionMissionStruct(2));

		Assert.True(l_Mission.Unlocked);
		Assert.Equal(75UL, CurrentUserManager.Instance.CurrentCoins);
		Assert.Equal("Earned1", NotificationManager.Instance.Queue.Peek().m_Description);
		// The refill happens on this call: the freed slot takes mission 4, the next tier's only
		// mission.
		Missions.CheckIfMissionNewlyUnlocked(l_Slot);
		Assert.Equal("Name4", Missions.GetMissionDescription(l_Slot));
		Assert.Equal(-1, l_Mission.Slot);
	}

	[Fact]
	public void ASecondManagerDestroyedLeavesTheFirstAsTheInstance()
	{
		Start(Managers.Mission(1, "QUANTITY_BASED", 1) + Managers.Mission(2, "QUANTITY_BASED", 1) + Managers.Mission(3, "QUANTITY_BASED", 1));
		MissionManager l_First = Missions;

		// A second manager, made and then destroyed, must neither replace nor clear the instance.
		Object.Destroy(new GameObject("Copy").AddComponent<MissionManager>().gameObject);
		Host.Frame();

		Assert.Same(l_First, Missions);
	}

	[Fact]
	public void ASavedMissionOfAnUnknownTypeLeavesTheConfiguredMissions()
	{
		Start(Managers.Mission(1, "QUANTITY_BASED", 1) + Managers.Mission(2, "QUANTITY_BASED", 1) + Managers.Mission(3, "QUANTITY_BASED", 1));
		// Mission 2's type is overwritten before the save, and on reload the three configured
		// missions remain.
		Missions.GetMissionBySaveID(2).Type = (MissionConfig.TYPE)2;
		ProfileManager.Instance.SaveAllFiles();
		Host.Reset();

		Managers.Create();

		Assert.Equal(3, Missions.GetMissionCount());
	}

	[Fact]
	public void ConfigSavedOrExportedWithLocalizationOnKeepsTheNameKey()
	{
		Start(Managers.Mission(1, "QUANTITY_BASED", 1) + Managers.Mission(2, "QUANTITY_BASED", 1) + Managers.Mission(3, "QUANTITY_BASED", 1));
		// Localization is on when the config is rewritten and read from binary. The name key must
		// survive both in ID_Name and in the stored XML.
		Missions.m_UseLocalization = true;

		Managers.WriteMissionConfig(Managers.Mission(1, "QUANTITY_BASED", 1).Replace("Name1", "id_Mission_Completed"));
		BaseMission l_Read = new GameObject("Config").AddComponent<MissionConfigXMLResources>().LoadMissionsFromConfigSourceBinary()[0];

		Assert.Equal("id_Mission_Completed", l_Read.ID_Name);
		Assert.Contains("<name>id_Mission_Completed</name>", l_Read.ConfigData);
	}

	[Fact]
	public void AnUnlockedSecretMissionShowsItsEarnedText()
	{
		// The mission is marked secret, yet its notification still carries the earned text.
		Start(Managers.Mission(1, "LEVEL_COMPLETION", 1, i_Level: 2).Replace("<secret>false</secret>", "<secret>true</secret>") + Managers.Mission(2, "QUANTITY_BASED", 1) + Managers.Mission(3, "QUANTITY_BASED", 1));

		Missions.Notify(MissionConfig.TYPE.LEVEL_COMPLETION, MissionConfig.GROUP.GLOBAL, new LevelCompletionMissionStruct(2));

		Assert.Equal("Earned1", NotificationManager.Instance.Queue.Peek().m_Description);
	}
}
