using System.IO;
using SbkSerialization;

/// <summary>
/// What items and heroes share: a stat block, display keys and a price. Subclasses write and read
/// their own layout; the base writes nothing.
/// </summary>
[System.Serializable]
public class AbstractStatInfo : ISbkSerializable
{
	public GlobalStat m_InfoStat;
	public string m_NameDisplay = string.Empty;
	public string m_DescDisplay = string.Empty;
	public int m_Cost;

	public AbstractStatInfo()
	{
		m_InfoStat = new GlobalStat();
	}

	public virtual void WriteBinary(BinaryWriter aOutput)
	{
	}

	public virtual ISbkSerializable ReadBinary(BinaryReader aInput)
	{
		return this;
	}
}
