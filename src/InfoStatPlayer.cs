using System;
using System.IO;
using UnityEngine;

using SbkSerialization;

/// <summary>
/// A rider: its own stats in m_InfoStat, BaseStat with the equipped items added, and CurrentStat,
/// the copy a run spends.
/// </summary>
[Serializable]
public class InfoStatPlayer : AbstractStatInfo
{
	private GlobalStat m_BaseStat;
	private GlobalStat m_CurrentStat;

	/// <summary>
	/// Null until GenerateBaseStat runs.
	/// </summary>
	public GlobalStat BaseStat
	{
		get { return m_BaseStat; }
	}

	/// <summary>
	/// Null until InitCurrentStat runs.
	/// </summary>
	public GlobalStat CurrentStat
	{
		get { return m_CurrentStat; }
	}

	/// <summary>
	/// A copy of the rider's stats plus, for every slot with an equipped item, the stats of its
	/// highest owned level. Nation, flags and asset names stay the rider's.
	/// </summary>
	public GlobalStat GenerateBaseStat()
	{
		m_BaseStat = new GlobalStat(m_InfoStat);
		foreach (UpgradableItem l_Item in CurrentUserManager.Instance.m_UpgradableItems)
		{
			if (l_Item.GetCurrentEquiped() != null)
			{
				m_BaseStat.AddStat(m_BaseStat, l_Item.GetStatsToAdd());
			}
		}
		return m_BaseStat;
	}

	/// <summary>
	/// BaseStat must be generated first.
	/// </summary>
	public void InitCurrentStat()
	{
		m_CurrentStat = new GlobalStat(m_BaseStat);
	}

	public override void WriteBinary (BinaryWriter aOutput)
	{
		// Always writes the current format version, 1. A new field goes at the end, under the next
		// version and a matching gate in ReadBinary.
		SbkSerializer<int>.Write(aOutput, 1);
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
		SbkSerializer<string>.Write(aOutput, m_InfoStat.m_MeshName);
		SbkSerializer<string>.Write(aOutput, m_InfoStat.m_MeshPath);
		SbkSerializer<string>.Write(aOutput, m_InfoStat.m_DragonName);
		SbkSerializer<string>.Write(aOutput, m_InfoStat.m_DragonPath);
		SbkSerializer<string>.Write(aOutput, m_NameDisplay);
		SbkSerializer<string>.Write(aOutput, m_DescDisplay);
		SbkSerializer<int>.Write(aOutput, m_Cost);
	}

	public override ISbkSerializable ReadBinary (BinaryReader aInput)
	{
		// The version is kept in m_InfoStat, as PartItem does.
		SbkSerializer<int>.Read(aInput, out m_InfoStat.m_Version);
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
		SbkSerializer<string>.Read(aInput, out m_InfoStat.m_MeshName);
		SbkSerializer<string>.Read(aInput, out m_InfoStat.m_MeshPath);
		SbkSerializer<string>.Read(aInput, out m_InfoStat.m_DragonName);
		SbkSerializer<string>.Read(aInput, out m_InfoStat.m_DragonPath);
		SbkSerializer<string>.Read(aInput, out m_NameDisplay);
		SbkSerializer<string>.Read(aInput, out m_DescDisplay);
		SbkSerializer<int>.Read(aInput, out m_Cost);
		return this;
	}

	/// <summary>
	/// Reads one rider from the whole TextAsset.
	/// </summary>
	public static InfoStatPlayer ReadStats (TextAsset binary)
	{
		InfoStatPlayer data = new InfoStatPlayer();
		using (MemoryStream memoryStream = new MemoryStream(binary.bytes)) {
			using (BinaryReader reader = new BinaryReader(memoryStream)) {
				data.ReadBinary(reader);
			}
		}
		return data;
	}
}
