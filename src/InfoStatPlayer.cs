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

	/// <summary>
	/// The rider's stat block in GlobalStat's own layout, then its display keys and cost.
	/// </summary>
	public override void WriteBinary (BinaryWriter aOutput)
	{
		m_InfoStat.WriteBinary(aOutput);
		SbkSerializer<string>.Write(aOutput, m_NameDisplay);
		SbkSerializer<string>.Write(aOutput, m_DescDisplay);
		SbkSerializer<int>.Write(aOutput, m_Cost);
	}

	public override ISbkSerializable ReadBinary (BinaryReader aInput)
	{
		m_InfoStat.ReadBinary(aInput);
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
