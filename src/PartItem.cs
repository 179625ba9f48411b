/*
 * Describes one item level: its stats sit in m_InfoStat alongside an id, an upgrade level, a type,
 * a default flag, display text and a cost. WriteBinary always emits every field under the current
 * config version. ReadBinary reads the version first and then only the blocks that version
 * includes, so streams with a lower version still load and leave the fields they lack unchanged.
 * ReadStats and Write wrap these two methods for a TextAsset and a file path.
 */
using System;
using System.IO;
using UnityEngine;

using SbkSerialization;

[Serializable]
public class PartItem : AbstractStatInfo
{
	/// <summary>
	/// Stored as its int value (None 0, Flag 1, Weapon 2, Shield 3); UpgradableItem uses it to pick
	/// which stat to sum.
	/// </summary>
	public enum TYPEITEM{
		None,
		Flag,
		Weapon,
		Shield
	};

	public TYPEITEM m_TypeItem;
	public string m_IdName = string.Empty;
	/// <summary>
	/// Level within an UpgradableItem, where 0 serves as the base level.
	/// </summary>
	public int m_UpgradeLevel;
	public bool m_Default = false;

	public PartItem(){}
	
	public override void WriteBinary (BinaryWriter aOutput)
	{
		// Always writes the current format version, m_VersionConfigStat, followed by every field. A new
		// field must go at the end, under the next version number and a matching version gate in ReadBinary.
		SbkSerializer<int>.Write(aOutput, ApplicationConfig.m_VersionConfigStat);
		// Stats are written inline here, not through GlobalStat.WriteBinary, so the dragon name
		// and path are not part of this layout.
		SbkSerializer<int>.Write(aOutput, (int)m_InfoStat.m_Nation);
		SbkSerializer<float>.Write(aOutput, m_InfoStat.m_Hp);
		SbkSerializer<int>.Write(aOutput, m_InfoStat.m_Atk);
		SbkSerializer<float>.Write(aOutput, m_InfoStat.m_Def);
		SbkSerializer<float>.Write(aOutput, m_InfoStat.m_Power);
		SbkSerializer<float>.Write(aOutput, m_InfoStat.m_RegenPower);
		SbkSerializer<float>.Write(aOutput, m_InfoStat.m_RegenHp);
		SbkSerializer<float>.Write(aOutput, m_InfoStat.m_ResistBomb);
		SbkSerializer<float>.Write(aOutput, m_InfoStat.m_ResistRange);
		SbkSerializer<float>.Write(aOutput, m_InfoStat.m_ResistMelee);
		SbkSerializer<bool>.Write(aOutput, m_InfoStat.m_Lock);
		SbkSerializer<bool>.Write(aOutput, m_InfoStat.m_Posseded);
		SbkSerializer<string>.Write(aOutput, m_InfoStat.m_MeshName);
		SbkSerializer<string>.Write(aOutput, m_InfoStat.m_MeshPath);
		SbkSerializer<string>.Write(aOutput, m_IdName);
		SbkSerializer<int>.Write(aOutput, m_UpgradeLevel);
		SbkSerializer<int>.Write(aOutput, (int)m_TypeItem);
		SbkSerializer<bool>.Write(aOutput, m_Default);
		// Fields after the first block follow the order of ReadBinary's version gates: default
		// flag, display texts, cost, icon, trail, hit FX and equipped state. Because all of them
		// are written whatever the version, a stream reads back fully aligned only when the
		// written version is at least 10, the highest gate.
		SbkSerializer<string>.Write(aOutput, m_NameDisplay);
		SbkSerializer<string>.Write(aOutput, m_DescDisplay);
		SbkSerializer<int>.Write(aOutput, m_Cost);
		SbkSerializer<string>.Write(aOutput, m_InfoStat.m_PathIcon);
		SbkSerializer<string>.Write(aOutput, m_InfoStat.m_IconName);
		SbkSerializer<string>.Write(aOutput, m_InfoStat.m_PathTrail);
		SbkSerializer<string>.Write(aOutput, m_InfoStat.m_TrailName);
		SbkSerializer<string>.Write(aOutput, m_InfoStat.m_PathFXHit);
		SbkSerializer<string>.Write(aOutput, m_InfoStat.m_FXHitName);
		SbkSerializer<bool>.Write(aOutput, m_InfoStat.m_Equiped);
		
		
	}
	
	public override ISbkSerializable ReadBinary (BinaryReader aInput)
	{
		// The stored version lands in m_InfoStat.m_Version and decides which blocks follow; a
		// negative version reads nothing more and leaves every other field as it was.
		SbkSerializer<int>.Read(aInput, out m_InfoStat.m_Version);
		if(m_InfoStat.m_Version >= 0)
		{
			int nation;
			SbkSerializer<int>.Read(aInput, out nation);
			m_InfoStat.m_Nation = (GlobalStat.NATION)nation;
			SbkSerializer<float>.Read(aInput, out m_InfoStat.m_Hp);
			SbkSerializer<int>.Read(aInput, out m_InfoStat.m_Atk);
			SbkSerializer<float>.Read(aInput, out m_InfoStat.m_Def);
			SbkSerializer<float>.Read(aInput, out m_InfoStat.m_Power);
			SbkSerializer<float>.Read(aInput, out m_InfoStat.m_RegenPower);
			SbkSerializer<float>.Read(aInput, out m_InfoStat.m_RegenHp);
			SbkSerializer<float>.Read(aInput, out m_InfoStat.m_ResistBomb);
			SbkSerializer<float>.Read(aInput, out m_InfoStat.m_ResistRange);
			SbkSerializer<float>.Read(aInput, out m_InfoStat.m_ResistMelee);
			SbkSerializer<bool>.Read(aInput, out m_InfoStat.m_Lock);
			SbkSerializer<bool>.Read(aInput, out m_InfoStat.m_Posseded);
			SbkSerializer<string>.Read(aInput, out m_InfoStat.m_MeshName);
			SbkSerializer<string>.Read(aInput, out m_InfoStat.m_MeshPath);
			SbkSerializer<string>.Read(aInput, out m_IdName);
			SbkSerializer<int>.Read(aInput, out m_UpgradeLevel);
			
			int typeItem;
			SbkSerializer<int>.Read(aInput, out typeItem);
			m_TypeItem = (TYPEITEM)typeItem;

		}
		
		// Versions 1, 5 and 8 add no block, so a version 5 stream reads the same as version 4:
		// everything through m_Cost, with icon, trail, hit FX and equipped state kept from before.
		if (m_InfoStat.m_Version >= 2)
		{
			SbkSerializer<bool>.Read(aInput, out m_Default);
		}
		if (m_InfoStat.m_Version >= 3)
		{
			SbkSerializer<string>.Read(aInput, out m_NameDisplay);
			SbkSerializer<string>.Read(aInput, out m_DescDisplay);
		}
		if (m_InfoStat.m_Version >= 4)
		{
			SbkSerializer<int>.Read(aInput, out m_Cost);
		}
		if (m_InfoStat.m_Version >= 6)
		{
			SbkSerializer<string>.Read(aInput, out m_InfoStat.m_PathIcon);
			SbkSerializer<string>.Read(aInput, out m_InfoStat.m_IconName);
		}
		if (m_InfoStat.m_Version >= 7)
		{
            SbkSerializer<string>.Read(aInput, out m_InfoStat.m_PathTrail);
            SbkSerializer<string>.Read(aInput, out m_InfoStat.m_TrailName);
		}
        if (m_InfoStat.m_Version >= 9)
        {
            SbkSerializer<string>.Read(aInput, out m_InfoStat.m_PathFXHit);
            SbkSerializer<string>.Read(aInput, out m_InfoStat.m_FXHitName);
        }
		if (m_InfoStat.m_Version >= 10)
		{
			SbkSerializer<bool>.Read(aInput, out m_InfoStat.m_Equiped);
		}
		
		return this;
	}
	
	/// <summary>
	/// Works like GlobalStat.ReadStats but for the versioned layout; fields that a lower version
	/// omits keep the values of a fresh PartItem.
	/// </summary>
	public static PartItem ReadStats (TextAsset binary)
	{
		PartItem data = new PartItem();
		using (MemoryStream memoryStream = new MemoryStream(binary.bytes)) {
			using (BinaryReader reader = new BinaryReader(memoryStream)) {
				data.ReadBinary(reader);
			}
		}
		return data;
	}
	
	public static void Write (PartItem i_Info, string i_Path)
	{
		using (BinaryWriter writer = new BinaryWriter(File.Create(i_Path))) {
			i_Info.WriteBinary(writer);
		}
	}
	
	
}
