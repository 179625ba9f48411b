/*
 * Holds one set of combat stats, flags and asset names and paths, and converts it to and from a
 * flat binary stream through SbkSerializer. WriteBinary and ReadBinary walk the same fixed field
 * order, so ReadStats can rebuild an object from a TextAsset's bytes that Write stored to a file.
 * The binary form covers only part of the fields: equipped state and the icon, trail and hit-FX
 * strings stay out of it. AddStat folds one stat set into another, and the three constructors give
 * an empty, a copied or a fully specified set.
 */
using UnityEngine;

using System;
using System.IO;

using SbkSerialization;

[System.Serializable]
public class GlobalStat : ISbkSerializable
{
	/// <summary>
	/// Serialized as its int value (Fire 0 through None 4, Count 5), so reordering or inserting
	/// members changes what stored streams mean.
	/// </summary>
	public enum NATION{
		Fire,
		Ice,
		Storm,
		Rock,
		None,
		Count
	};

	/// <summary>
	/// No constructor sets it, so it is 0 unless assigned or read from a stream; WriteBinary stores
	/// it as it stands.
	/// </summary>
	public int m_Version;
	public NATION m_Nation = NATION.None;
	public float m_Hp;
	public int m_Atk;
	public float m_Def;
	public float m_Power;
	public float m_RegenPower;
	public float m_RegenHp;
	public float m_ResistBomb;
	public float m_ResistRange;
	public float m_ResistMelee;
	public bool m_Lock = true;
	public bool m_Posseded;
	public bool m_Equiped;

	public string m_MeshName = string.Empty;
	public string m_MeshPath = string.Empty;
	public string m_DragonName = string.Empty;
	public string m_DragonPath = string.Empty;
	public string m_PathIcon = string.Empty;
	public string m_IconName = string.Empty;
	public string m_PathTrail = string.Empty;
	public string m_TrailName = string.Empty;
	public string m_PathFXHit = string.Empty;
	public string m_FXHitName = string.Empty;

	/// <summary>
	/// Repeats the defaults of the field initializers; m_Version is left at 0.
	/// </summary>
	public GlobalStat()
	{
		m_Nation = NATION.None;
		m_Hp = 0;
		m_Atk = 0;
		m_Def = 0f;
		m_Power = 0f;
		m_RegenPower = 0f;
		m_RegenHp = 0f;
		m_ResistBomb = 0f;
		m_ResistRange = 0f;
		m_ResistMelee = 0f;
		m_Lock = true;
		m_Posseded = false;
		m_Equiped = false;
		m_MeshName = string.Empty;
		m_MeshPath = string.Empty;
		m_DragonName = string.Empty;
		m_DragonPath = string.Empty;
		m_PathIcon = string.Empty;
		m_IconName = string.Empty;
        m_PathTrail = string.Empty;
        m_TrailName = string.Empty;
        m_PathFXHit = string.Empty;
        m_FXHitName = string.Empty;
	}

	/// <summary>
	/// Copies every field except m_Version, which stays 0 in the copy; the strings are shared
	/// references, which is harmless since strings are immutable. Expects i_Stat to be non-null.
	/// </summary>
	public GlobalStat(GlobalStat i_Stat){
		m_Nation = i_Stat.m_Nation;
		m_Hp = i_Stat.m_Hp;
		m_Atk = i_Stat.m_Atk;
		m_Def = i_Stat.m_Def;
		m_Power = i_Stat.m_Power;
		m_RegenPower = i_Stat.m_RegenPower;
		m_RegenHp = i_Stat.m_RegenHp;
		m_ResistBomb = i_Stat.m_ResistBomb;
		m_ResistRange = i_Stat.m_ResistRange;
		m_ResistMelee = i_Stat.m_ResistMelee;
		m_Lock = i_Stat.m_Lock;
		m_Posseded = i_Stat.m_Posseded;
		m_Equiped = i_Stat.m_Equiped;
		m_MeshName = i_Stat.m_MeshName;
		m_MeshPath = i_Stat.m_MeshPath;
		m_DragonName = i_Stat.m_DragonName;
		m_DragonPath = i_Stat.m_DragonPath;
		m_PathIcon = i_Stat.m_PathIcon;
		m_IconName = i_Stat.m_IconName;
		m_PathTrail = i_Stat.m_PathTrail;
		m_TrailName = i_Stat.m_TrailName;
		m_PathFXHit = i_Stat.m_PathFXHit;
		m_FXHitName = i_Stat.m_FXHitName;
	}

	/// <summary>
	/// Numeric stats arrive as int and widen to float, so a fractional value such as a resistance
	/// of 0.5 can only be set afterwards through the properties. m_Version stays 0.
	/// </summary>
	public GlobalStat(NATION i_Nation, int i_Hp, int i_Atk, int i_Def, int i_Power, int i_RegenPower, int i_RegenHp, 
		int i_ResistBomb, int i_ResistRange, int i_ResistMelee, bool i_Lock, bool i_Posseded, bool i_Equiped, string i_MeshName, 
		string i_MeshPath, string i_DragonName, string i_DragonPath, string i_PathIcon, string i_IconName, string i_PathTrail,
		string i_TrailName, string i_PathFxHit, string i_FxHitName)
	{
		m_Nation = i_Nation;
		m_Hp = i_Hp;
		m_Atk = i_Atk;
		m_Def = i_Def;
		m_Power = i_Power;
		m_RegenPower = i_RegenPower;
		m_RegenHp = i_RegenHp;
		m_ResistBomb = i_ResistBomb;
		m_ResistRange = i_ResistRange;
		m_ResistMelee = i_ResistMelee;
		m_Lock = i_Lock;
		m_Posseded = i_Posseded;
		m_Equiped = i_Equiped;
		m_MeshName = i_MeshName;
		m_MeshPath = i_MeshPath;
		m_DragonName = i_DragonName;
		m_DragonPath = i_DragonPath;
		m_PathIcon = i_PathIcon;
		m_IconName = i_IconName;
        m_PathTrail = i_PathTrail;
        m_TrailName = i_TrailName;
        m_PathFXHit = i_PathFxHit;
        m_FXHitName = i_FxHitName;
	}

	/// <summary>
	/// These properties wrap the fields one to one with no checks; the trail and hit-FX fields have
	/// no property and are reached directly.
	/// </summary>
	public int Version
	{
		get { return m_Version; }
		set { m_Version = value; }
	}

	public NATION Nation
	{
		get { return m_Nation; }
		set { m_Nation = value; }
	}

	public float Hp
	{
		get { return m_Hp; }
		set { m_Hp = value; }
	}

	public int Atk
	{
		get { return m_Atk; }
		set { m_Atk = value; }
	}

	public float Def
	{
		get { return m_Def; }
		set { m_Def = value; }
	}
	
	public float Power
	{
		get { return m_Power; }
		set { m_Power = value; }
	}
	
	public float RegenPower
	{
		get { return m_RegenPower; }
		set { m_RegenPower = value; }
		
	}
	
	public float RegenHp
	{
		get { return m_RegenHp; }
		set { m_RegenHp = value; }
		
	}
	
	public float ResistBomb
	{
		get { return m_ResistBomb; }
		set { m_ResistBomb = value; }
	}
	
	public float ResistRange
	{
		get { return m_ResistRange; }
		set { m_ResistRange = value; }
	}
	
	public float ResistMelee
	{
		get { return m_ResistMelee; }
		set { m_ResistMelee = value; }
	}
	
	public bool Lock
	{
		get { return m_Lock; }
		set { m_Lock = value; }
	}
	
	public bool Posseded
	{
		get { return m_Posseded; }
		set { m_Posseded = value; }
	}
	
	public bool Equiped
	{
		get { return m_Equiped; }
		set { m_Equiped = value; }
	}
	
	public string MeshName
	{
		get { return m_MeshName; }
		set { m_MeshName = value; }
	}

	public string MeshPath
	{
		get { return m_MeshPath; }
		set { m_MeshPath = value; }
	}
	
	public string DragonName
	{
		get { return m_DragonName; }
		set { m_DragonName = value; }
	}
	
	public string DragonPath
	{
		get { return m_DragonPath; }
		set { m_DragonPath = value; }
	}
	
	public string PathIcon
	{
		get { return m_PathIcon; }
		set { m_PathIcon = value; }
	}
	
	public string IconName
	{
		get { return m_IconName; }
		set { m_IconName = value; }
	}
	
	
	
	/// <summary>
	/// Adds the numeric stats of i_StatToAdd onto i_BaseStat in place and returns i_BaseStat
	/// itself, not a new object; nation, flags and strings are left as they were, and the instance
	/// it is called on plays no part. Example: base Hp 100 and Atk 5 plus Hp 20 and Atk 3 gives Hp
	/// 120 and Atk 8. Atk is int addition and wraps on overflow in an unchecked context.
	/// </summary>
	public GlobalStat AddStat(GlobalStat i_BaseStat, GlobalStat i_StatToAdd){
		i_BaseStat.m_Hp =i_BaseStat.m_Hp + i_StatToAdd.m_Hp; 
		i_BaseStat.m_Atk = i_BaseStat.m_Atk + i_StatToAdd.m_Atk;
		i_BaseStat.m_Def = i_BaseStat.m_Def + i_StatToAdd.m_Def;
		i_BaseStat.m_Power = i_BaseStat.m_Power + i_StatToAdd.m_Power; 
		i_BaseStat.m_RegenPower = i_BaseStat.m_RegenPower + i_StatToAdd.m_RegenPower; 
		i_BaseStat.m_RegenHp = i_BaseStat.m_RegenHp + i_StatToAdd.m_RegenHp; 
		i_BaseStat.m_ResistBomb = i_BaseStat.m_ResistBomb + i_StatToAdd.m_ResistBomb; 
		i_BaseStat.m_ResistMelee = i_BaseStat.m_ResistMelee + i_StatToAdd.m_ResistMelee; 
		i_BaseStat.m_ResistRange = i_BaseStat.m_ResistRange + i_StatToAdd.m_ResistRange; 
		return i_BaseStat;
	}
	
	
	/// <summary>
	/// Field order and types here define the stream layout and must match ReadBinary step for step;
	/// the nation goes out as its int value and m_Version as stored. A field added here needs the
	/// same read at the same position, or every later read shifts.
	/// </summary>
	public void WriteBinary (BinaryWriter aOutput)
	{
		SbkSerializer<int>.Write(aOutput, m_Version);
		SbkSerializer<int>.Write(aOutput, (int)m_Nation);
		SbkSerializer<float>.Write(aOutput, m_Hp);
		SbkSerializer<int>.Write(aOutput, m_Atk);
		SbkSerializer<float>.Write(aOutput, m_Def);
		SbkSerializer<float>.Write(aOutput, m_Power);
		SbkSerializer<float>.Write(aOutput, m_RegenPower);
		SbkSerializer<float>.Write(aOutput, m_RegenHp);
		SbkSerializer<float>.Write(aOutput, m_ResistBomb);
		SbkSerializer<float>.Write(aOutput, m_ResistRange);
		SbkSerializer<float>.Write(aOutput, m_ResistMelee);
		SbkSerializer<bool>.Write(aOutput, m_Lock);
		SbkSerializer<bool>.Write(aOutput, m_Posseded);
		SbkSerializer<string>.Write(aOutput, m_MeshName);
		SbkSerializer<string>.Write(aOutput, m_MeshPath);
		SbkSerializer<string>.Write(aOutput, m_DragonName);
		SbkSerializer<string>.Write(aOutput, m_DragonPath);
	}

	
	/// <summary>
	/// Overwrites only the fields it reads, the version first. Equipped state and the icon, trail
	/// and hit-FX fields keep their current values.
	/// </summary>
	public ISbkSerializable ReadBinary (BinaryReader aInput)
	{
		// The version is read first, but no later read depends on it: every field is read whatever
		// its value.
		SbkSerializer<int>.Read(aInput, out m_Version);
		int nation;
		SbkSerializer<int>.Read(aInput, out nation);
		// The int is cast without a range check, so an out-of-range number becomes an enum value
		// with no named member.
		m_Nation = (NATION)nation;
		SbkSerializer<float>.Read(aInput, out m_Hp);
		SbkSerializer<int>.Read(aInput, out m_Atk);
		SbkSerializer<float>.Read(aInput, out m_Def);
		SbkSerializer<float>.Read(aInput, out m_Power);
		SbkSerializer<float>.Read(aInput, out m_RegenPower);
		SbkSerializer<float>.Read(aInput, out m_RegenHp);
		SbkSerializer<float>.Read(aInput, out m_ResistBomb);
		SbkSerializer<float>.Read(aInput, out m_ResistRange);
		SbkSerializer<float>.Read(aInput, out m_ResistMelee);
		SbkSerializer<bool>.Read(aInput, out m_Lock);
		SbkSerializer<bool>.Read(aInput, out m_Posseded);
		SbkSerializer<string>.Read(aInput, out m_MeshName);
		SbkSerializer<string>.Read(aInput, out m_MeshPath);
		SbkSerializer<string>.Read(aInput, out m_DragonName);
		SbkSerializer<string>.Read(aInput, out m_DragonPath);
		return this;
	}

	/// <summary>
	/// Starts from a default object, so fields outside the stream keep the constructor's values:
	/// empty strings and Equiped false. Both the reader and the memory stream are disposed once the
	/// read ends.
	/// </summary>
	public static GlobalStat ReadStats (TextAsset binary)
	{
		GlobalStat data = new GlobalStat();
		using (MemoryStream memoryStream = new MemoryStream(binary.bytes)) {
			using (BinaryReader reader = new BinaryReader(memoryStream)) {
				data.ReadBinary(reader);
			}
		}
		return data;
	}
	
	/// <summary>
	/// File.Create creates or truncates the file at i_Path, and disposing the writer flushes and
	/// closes it.
	/// </summary>
	public static void Write (GlobalStat i_Stat, string i_Path)
	{
		using (BinaryWriter writer = new BinaryWriter(File.Create(i_Path))) {
			i_Stat.WriteBinary(writer);
		}
	}

	
}
