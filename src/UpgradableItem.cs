/*
 * Groups the PartItem levels of one item type and nation and reports which level is possessed,
 * shown or equipped, and what each level adds. m_Upgrades stays null until AddItem or ReadBinary
 * fills it, and every query loops over it, so one of those must run first. The binary form is a
 * header followed by each part's own versioned block.
 */
using System.Collections.Generic;
using System;
using System.IO;
using SbkSerialization;

public class UpgradableItem : ISbkSerializable
{

	public PartItem.TYPEITEM m_TypeItem;
	public GlobalStat.NATION m_Nation;
	public bool m_Locked;
	
	public List<PartItem> m_Upgrades;
	 /// <summary>
	 /// Set to m_Upgrades.Count by AddItem and WriteBinary, and read back as the part count in
	 /// ReadBinary.
	 /// </summary>
	 private int m_CountUpgrades;
	
	public UpgradableItem () 
	{
		m_TypeItem = PartItem.TYPEITEM.None;
		m_Nation = GlobalStat.NATION.None;
		m_Locked = true;
	}

	
	public UpgradableItem(PartItem.TYPEITEM i_TypeItem, GlobalStat.NATION i_Nation, bool i_Locked)
	{
		m_TypeItem = i_TypeItem;
		m_Nation = i_Nation;
		m_Locked = i_Locked;
	}
	/// <summary>
	/// Used for lab to add item in existing array
	/// </summary>
	/// <param name='_newItem'>
	/// _new item.
	/// </param>
	public void AddItem(PartItem _newItem)
	{
		if (m_Upgrades == null)
		{
			m_Upgrades = new List<PartItem>();
		}
		// Keeps a part already in the list from being added twice; the level is not checked, so
		// two parts can share one.
		if(!m_Upgrades.Contains(_newItem))
		{
			m_Upgrades.Add(_newItem);
		}
		
		m_CountUpgrades = m_Upgrades.Count;
	}
	
	
	/// <summary>
	/// If nothing is possessed (level -1), this falls back to level 0. With no level 0 either, part
	/// is null and reading m_InfoStat throws.
	/// </summary>
	public GlobalStat GetStatsToAdd()
	{
		PartItem part =  GetPartItem(GetCurrentUpgrade());
		if(part == null)
		{
			part = GetPartItem(0);
		}
		return part.m_InfoStat;
	}
	
	/// <summary>
	/// Returns the highest m_UpgradeLevel among possessed parts, or -1 when none is possessed or
	/// the list is empty. Example: levels 0, 1 and 2 with 0 and 1 possessed gives 1.
	/// </summary>
	public int GetCurrentUpgrade()
	{
		//levelMax
		int levelMax = -1;
		foreach(PartItem p in m_Upgrades)
		{
			//Look for posseded part
			if(p.m_InfoStat.m_Posseded)
			{
				//Check for greater levelMax
				if(p.m_UpgradeLevel > levelMax)
				{
					levelMax = p.m_UpgradeLevel;
				}
			}
		}
		return levelMax;
	}
	
	public PartItem GetCurrentEquiped()
	{
		foreach(PartItem p in m_Upgrades)
		{
			if(p.m_InfoStat.Equiped)
			{
					return p;
			}
		}
		return  null;
	}
	
	public PartItem GetCurrentShow()
	{
		//Look for the current posseded
		foreach(PartItem p in m_Upgrades)
		{
			// GetCurrentUpgrade rescans the whole list on each pass. With nothing possessed it
			// returns -1, which matches only a part at level -1, so the loop below then falls back
			// to level 0.
			if(p.m_UpgradeLevel == GetCurrentUpgrade())
			{
				return p;
			}
		}
		
		//By default , return the base
		foreach(PartItem q in m_Upgrades)
		{
			if(q.m_UpgradeLevel == 0)
			{
				return q;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// True when the highest possessed level equals the highest level in the list; an empty list
	/// gives true, since both sides are -1.
	/// </summary>
	public bool IsMaxUpgrade()
	{
		//levelMax
		int levelMax = -1;
		foreach(PartItem p in m_Upgrades)
		{
			//Check for greater levelMax
			if(p.m_UpgradeLevel > levelMax)
			{
				levelMax = p.m_UpgradeLevel;
			}
		}
		bool isMax = false;
		if(GetCurrentUpgrade() == levelMax)
		{
			isMax = true;
		}
		return isMax;
	}
	
	public PartItem GetPartItem(int _up)
	{
		foreach(PartItem p in m_Upgrades)
		{
			if(p.m_UpgradeLevel == _up)
			{
				return p;
			}
		}
		return null;
	}
	
	public int GetStatAdded(int _up)
	{
		int _result = 0;
		foreach(PartItem p in m_Upgrades)
		{
			if(p.m_UpgradeLevel == _up)
			{
				// Sums, over every part at level _up, the one stat that matches m_TypeItem: Atk
				// for Weapon, Def times 100 for Shield and Hp for Flag, each truncated to int;
				// None adds nothing. Example: a Shield part with Def 0.25 adds 25.
				switch(m_TypeItem)
				{
				case PartItem.TYPEITEM.Weapon:
					_result += p.m_InfoStat.Atk;
					break;
				
				case PartItem.TYPEITEM.Shield:
					_result += (int)(p.m_InfoStat.Def * 100);
					break;
				
				case PartItem.TYPEITEM.Flag:
					_result += (int)p.m_InfoStat.Hp;
					break;
				}
				
			}
		}
		return _result;
	}
	
	public void Unlock()
	{
		m_Locked = false;
		foreach(PartItem p in m_Upgrades)
		{
			p.m_InfoStat.Lock = false;
		}
	}
	
	public void WriteBinary (BinaryWriter aOutput)
	{
		SbkSerializer<int>.Write(aOutput, (int)m_TypeItem);
		SbkSerializer<int>.Write(aOutput, (int)m_Nation);
		SbkSerializer<bool>.Write(aOutput, m_Locked);
		// The count is refreshed from the list, so the header always matches the parts written
		// after it.
		m_CountUpgrades = m_Upgrades.Count;
		SbkSerializer<int>.Write(aOutput, m_CountUpgrades);
		for (int i = 0; i < m_CountUpgrades; ++i)
		{
			m_Upgrades[i].WriteBinary(aOutput);
		}
	}
	
	public ISbkSerializable ReadBinary (BinaryReader aInput)
	{
		int typeItem;
		SbkSerializer<int>.Read(aInput, out typeItem);
		m_TypeItem = (PartItem.TYPEITEM)typeItem;
		int nation;
		SbkSerializer<int>.Read(aInput, out nation);
		m_Nation = (GlobalStat.NATION)nation;
		
		SbkSerializer<bool>.Read(aInput, out m_Locked);
        SbkSerializer<int>.Read(aInput, out m_CountUpgrades);
        // Replaces any existing list. Parts are read in the order they were written, each taking
        // its own versioned block.
        m_Upgrades = new List<PartItem>();
        PartItem aux = null;
        for (int i = 0; i < m_CountUpgrades; ++i)
        {
            aux = new PartItem();
            m_Upgrades.Add(aux);
            m_Upgrades[i].ReadBinary(aInput);
        }
		return this;
	}
	
	
	public override string ToString()
	{
		string _res = "[UpgradableItem] " + m_TypeItem.ToString() + " / " + m_Nation.ToString();
		
		foreach(PartItem p in m_Upgrades)
		{
			_res += " Upgrades : " + p.m_NameDisplay + " / " + p.m_UpgradeLevel;
		}
		return _res;
	}
	
	
}
