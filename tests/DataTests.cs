/*
 * Round-trips game data through its binary writers and readers. Parts and stats are written under
 * the test's Resources folder as .bytes files, then read back through Resources.Load as a
 * TextAsset. A hand-built version 3 stream shows which fields an older file leaves at their
 * defaults. The label parsers are checked for exact matches and fallbacks. The build config loader
 * is fed either nothing or BinaryFormatter data, and a persistence manager is shown keeping a
 * parked object across a level load.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class ItemDataTests : GameTest
{
	/// <summary>
	/// Builds a weapon part whose fields are all fixed except id, level and attack, so each test
	/// sets only what it compares.
	/// </summary>
	static PartItem Part(string i_Id, int i_Level, int i_Atk)
	{
		PartItem l_Part = new PartItem();
		l_Part.m_IdName = i_Id;
		l_Part.m_UpgradeLevel = i_Level;
		l_Part.m_TypeItem = PartItem.TYPEITEM.Weapon;
		l_Part.m_Cost = 150;
		l_Part.m_NameDisplay = "ITEM_NAME";
		l_Part.m_InfoStat.m_Nation = GlobalStat.NATION.Ice;
		l_Part.m_InfoStat.m_Atk = i_Atk;
		l_Part.m_InfoStat.m_Hp = 12.5f;
		l_Part.m_InfoStat.m_Equiped = true;
		l_Part.m_InfoStat.m_FXHitName = "Spark";
		return l_Part;
	}

	[Fact]
	public void PartItemWrittenToAFileReadsBackTheSameValues()
	{
		// This is the folder and extension PutResource uses, so Resources.Load("Sword") finds the
		// file as a TextAsset.
		string l_Path = Path.Combine(m_Temp, "Resources", "Sword.bytes");
		PartItem.Write(Part("Sword", 1, 7), l_Path);

		PartItem l_Read = PartItem.ReadStats(Resources.Load("Sword") as TextAsset);

		Assert.Equal(("Sword", 1, PartItem.TYPEITEM.Weapon, 150, "ITEM_NAME"), (l_Read.m_IdName, l_Read.m_UpgradeLevel, l_Read.m_TypeItem, l_Read.m_Cost, l_Read.m_NameDisplay));
		Assert.Equal((GlobalStat.NATION.Ice, 7, 12.5f, true, "Spark"), (l_Read.m_InfoStat.m_Nation, l_Read.m_InfoStat.m_Atk, l_Read.m_InfoStat.m_Hp, l_Read.m_InfoStat.m_Equiped, l_Read.m_InfoStat.m_FXHitName));
	}

	[Fact]
	public void OlderPartItemVersionLeavesLaterFieldsAtDefaults()
	{
		// A version 3 file holds the block up to the display names, and no cost or later fields.
		MemoryStream l_Stream = new MemoryStream();
		BinaryWriter l_Writer = new BinaryWriter(l_Stream);
		Part("Flag", 0, 3).WriteBinary(l_Writer);
		// The full write's first four bytes are replaced by the int 3, which BinaryWriter writes
		// in four bytes. The rest is kept, so the reader sees a version 3 header.
		byte[] l_Full = l_Stream.ToArray();
		l_Stream = new MemoryStream();
		l_Writer = new BinaryWriter(l_Stream);
		l_Writer.Write(3);
		l_Writer.Write(l_Full, 4, l_Full.Length - 4);
		PutResource("Old", l_Stream.ToArray());

		PartItem l_Read = PartItem.ReadStats(Resources.Load("Old") as TextAsset);

		Assert.Equal(("Flag", 3, "ITEM_NAME"), (l_Read.m_IdName, l_Read.m_InfoStat.m_Atk, l_Read.m_NameDisplay));
		// Part set the cost to 150, Equiped to true and the hit effect to "Spark". Read as version
		// 3, these come back as 0, false and "".
		Assert.Equal((0, false, ""), (l_Read.m_Cost, l_Read.m_InfoStat.m_Equiped, l_Read.m_InfoStat.m_FXHitName));
	}

	[Fact]
	public void UpgradableItemKeepsEveryLevel()
	{
		// Arguments are the type, the nation and the locked flag.
		UpgradableItem l_Item = new UpgradableItem(PartItem.TYPEITEM.Weapon, GlobalStat.NATION.Ice, false);
		l_Item.AddItem(Part("Sword", 0, 5));
		l_Item.AddItem(Part("Sword", 1, 9));
		MemoryStream l_Stream = new MemoryStream();
		l_Item.WriteBinary(new BinaryWriter(l_Stream));

		UpgradableItem l_Read = new UpgradableItem();
		l_Read.ReadBinary(new BinaryReader(new MemoryStream(l_Stream.ToArray())));

		Assert.Equal((PartItem.TYPEITEM.Weapon, GlobalStat.NATION.Ice, false), (l_Read.m_TypeItem, l_Read.m_Nation, l_Read.m_Locked));
		// The levels come back in the order they were added: attacks 5 then 9, levels 0 then 1.
		Assert.Equal(new[] { 5, 9 }, l_Read.m_Upgrades.ConvertAll(p => p.m_InfoStat.m_Atk));
		Assert.Equal(new[] { 0, 1 }, l_Read.m_Upgrades.ConvertAll(p => p.m_UpgradeLevel));
	}

	[Fact]
	public void GlobalStatReadsBackItsVersionAndFields()
	{
		GlobalStat l_Stat = new GlobalStat();
		l_Stat.m_Version = 10;
		l_Stat.m_Nation = GlobalStat.NATION.Storm;
		l_Stat.m_Def = 4.5f;
		l_Stat.m_Posseded = true;
		l_Stat.m_DragonPath = "Character";
		GlobalStat.Write(l_Stat, Path.Combine(m_Temp, "Resources", "Stat.bytes"));

		GlobalStat l_Read = GlobalStat.ReadStats(Resources.Load("Stat") as TextAsset);

		Assert.Equal((10, GlobalStat.NATION.Storm, 4.5f, true, "Character"), (l_Read.m_Version, l_Read.m_Nation, l_Read.m_Def, l_Read.m_Posseded, l_Read.m_DragonPath));
	}
}

public class EnumLabelTests
{
	[Fact]
	public void MissionLabelsMapToTheirValuesAndFallBack()
	{
		Assert.Equal(MissionConfig.ITEM.SPEND_COINS, MissionConfig.GetItemEnumFromString("SPEND_COINS"));
		Assert.Equal(MissionConfig.TYPE.LEVEL_COMPLETION, MissionConfig.GetTypeEnumFromString("LEVEL_COMPLETION"));
		Assert.Equal(MissionConfig.OBJECTIVE.EQUAL_LESS, MissionConfig.GetObjectiveEnumFromString("EQUAL_LESS"));
		// Matching is case sensitive: lowercase "spend_coins" falls back to DEFEAT_ENEMIES.
		Assert.Equal(MissionConfig.ITEM.DEFEAT_ENEMIES, MissionConfig.GetItemEnumFromString("spend_coins"));
		Assert.Equal(MissionConfig.TYPE.QUANTITY_BASED, MissionConfig.GetTypeEnumFromString("?"));
		Assert.Equal(MissionConfig.OBJECTIVE.MORE, MissionConfig.GetObjectiveEnumFromString("?"));
	}

	[Fact]
	public void AchievementLabelsMapToTheirValuesAndFallBack()
	{
		Assert.Equal(AchievementConfig.ITEM.COMBO, AchievementConfig.GetItemEnumFromString("COMBO"));
		Assert.Equal(AchievementConfig.TYPE.LEVEL_COMPLETION, AchievementConfig.GetTypeEnumFromString("LEVEL_COMPLETION"));
		Assert.Equal(AchievementConfig.OBJECTIVE.LESS, AchievementConfig.GetObjectiveEnumFromString("LESS"));
		Assert.Equal(AchievementConfig.ITEM.SCORE, AchievementConfig.GetItemEnumFromString("?"));
		Assert.Equal(AchievementConfig.TYPE.QUANTITY_BASED, AchievementConfig.GetTypeEnumFromString("?"));
		Assert.Equal(AchievementConfig.OBJECTIVE.MORE, AchievementConfig.GetObjectiveEnumFromString("?"));
	}
}

public class BuildConfigTests : GameTest
{
	/// <summary>
	/// Any object is serialised with BinaryFormatter to BuildBot/config.bytes, where
	/// LoadBuildbotConfig looks.
	/// </summary>
	void PutConfig(object i_Data)
	{
		MemoryStream l_Stream = new MemoryStream();
		new BinaryFormatter().Serialize(l_Stream, i_Data);
		PutResource("BuildBot/config", l_Stream.ToArray());
	}

	[Fact]
	public void AbsentConfigGivesTheDefaults()
	{
		// No config file was written, so every field keeps its default.
		ApplicationConfig.ApplicationData l_Data = ApplicationConfig.ApplicationData.LoadBuildbotConfig();

		Assert.Equal(("ios", "0.000000", false), (l_Data.m_OsType, l_Data.m_BuildVersion, l_Data.m_FinalBuild));
	}

	[Fact]
	public void StoredConfigIsReadBack()
	{
		ApplicationConfig.ApplicationData l_Stored = new ApplicationConfig.ApplicationData("com.test", "android");
		l_Stored.m_BuildVersion = "1.2";
		l_Stored.m_FinalBuild = true;
		PutConfig(l_Stored);

		ApplicationConfig.ApplicationData l_Data = ApplicationConfig.ApplicationData.LoadBuildbotConfig();

		Assert.Equal(("com.test", "android", "1.2", true), (l_Data.m_BundleName, l_Data.m_OsType, l_Data.m_BuildVersion, l_Data.m_FinalBuild));
	}

	[Fact]
	public void ConfigOfAnotherTypeGivesTheDefaults()
	{
		// A List<string> is not an ApplicationData. The loader gives the defaults instead of
		// failing.
		PutConfig(new System.Collections.Generic.List<string> { "com.test" });

		ApplicationConfig.ApplicationData l_Data = ApplicationConfig.ApplicationData.LoadBuildbotConfig();

		Assert.Equal(("ios", "0.000000"), (l_Data.m_OsType, l_Data.m_BuildVersion));
	}
}

public class PersistenceTests : GameTest
{
	[Fact]
	public void ParkedObjectSurvivesALevelLoadWhileASceneObjectIsDestroyed()
	{
		PersistenceManager l_Manager = new GameObject("Persistence").AddComponent<PersistenceManager>();
		GameObject l_Parked = new GameObject("Parked");
		GameObject l_SceneObject = new GameObject("Scene");
		// Key 1 parks the object so that it outlives the level load.
		l_Manager.PersistObject(1, l_Parked);

		Application.LoadLevel("Level_00");
		// One frame runs so the level load takes effect.
		Host.Frame();

		Assert.True(l_SceneObject == null);
		Assert.True(l_Parked != null);
		Assert.Same(l_Parked, l_Manager.RetreiveObject(1, null));
		// Retrieving the object also removes its key.
		Assert.False(l_Manager.ContainsKey(1));
	}
}
