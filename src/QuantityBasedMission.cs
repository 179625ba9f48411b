/*
 * Tracks a numeric count for one item kind and unlocks when that count meets a comparison against
 * a target. Notify filters events by item and level, adds to or replaces the current quantity,
 * then tests the objective; Progress and TextProgress report the count. The Reset overloads clear
 * the count when the mission is set to reset and is still locked. Configuration extends the base
 * XML and binary formats, and the progress save appends the current count together with most
 * configuration fields.
 */
using System;
using System.IO;
using SbkSerialization;
using XmlTool;
using UnityEngine;

public class QuantityBasedMission : BaseMission
{
    /// <summary>
    /// A float, so reported amounts may be fractional and TextProgress shows one decimal place.
    /// </summary>
    protected float m_CurrentQuantity;
    /// <summary>
    /// 0 matches every level; Info appends the level only when it is above 0.
    /// </summary>
    protected int m_SpecifiedLevel;
    protected float m_SpecifiedQuantity;

    protected MissionConfig.ITEM m_SpecifiedItem;
    protected MissionConfig.OBJECTIVE m_SpecifiedObjective;

    /// <summary>
    /// When true each event adds to the count; when false each event replaces it.
    /// </summary>
    protected bool m_Incremental;
    /// <summary>
    /// Gates Reset() and Reset(int); ForceReset ignores it.
    /// </summary>
    protected bool m_ResetOnLevelCompleted;

    /// <summary>
    /// Defaults until configuration overrides them: count DEFEAT_ENEMIES, unlock when the count
    /// exceeds the target, start from zero.
    /// </summary>
    public QuantityBasedMission() : base()
    {
        Type = MissionConfig.TYPE.QUANTITY_BASED;
        m_SpecifiedObjective = MissionConfig.OBJECTIVE.MORE;
        m_SpecifiedItem = MissionConfig.ITEM.DEFEAT_ENEMIES;
        m_CurrentQuantity = 0;
    }

    public MissionConfig.ITEM Item
    {
        get { return m_SpecifiedItem; }
    }

    public override int Progress
    {
        get
        {
            if (Unlocked)
                return 100;

            // The divisor is at least 1, so a zero target does not divide by zero. Example: count
            // 3, target 7 gives 300 / 7 = 42.86, rounded to 43. The result is not clamped: count
            // 12, target 10 on a locked mission gives 120.
            return Mathf.RoundToInt(m_CurrentQuantity * 100 / Mathf.Max(m_SpecifiedQuantity, 1));
        }
    }
    
    public override string TextProgress
    {
        get 
        { 
            if (Unlocked)
            {
                return LocalizationManager.Instance.GetString("id_Mission_Completed");
            }
            // A secret mission that is still locked hides its count entirely.
            if (Secret)
            {
                return string.Empty;
            }
                
            // Count 3 with target 10 gives "3/10"; count 2.5 gives "2.5/10".
            return m_CurrentQuantity.ToString("0.#") + "/" + m_SpecifiedQuantity;
        }
    }

    public override void Notify(BaseMissionStruct i_Struct)
    {
        // The payload must be a QuantityBasedMissionStruct; events for another item, or another
        // level when one is specified, change nothing.
        float quantity = (i_Struct as QuantityBasedMissionStruct).Quantity;
        int level = (i_Struct as QuantityBasedMissionStruct).Level;
        MissionConfig.ITEM item = (i_Struct as QuantityBasedMissionStruct).Item;
        bool bUnlock = false;
        if (item == m_SpecifiedItem)
        {
            if (m_SpecifiedLevel == 0 || level == m_SpecifiedLevel)
            {
                // Only the incremental branch sets Modified; a replaced value does not mark the
                // mission as changed.
                if (m_Incremental)
                {
                    m_CurrentQuantity += quantity;
                    Modified = true;
                }
                else
                {
                    m_CurrentQuantity = quantity;
                }

                // Example: incremental, MORE, target 10, count 8; an event with quantity 3 makes
                // the count 11, and 11 > 10 unlocks. With EQUAL_LESS and no incremental flag, an
                // event with quantity 4 against target 5 unlocks at once. An objective matching no
                // case leaves bUnlock false.
                switch (m_SpecifiedObjective)
                {
                    case MissionConfig.OBJECTIVE.EQUAL:
                        bUnlock = m_CurrentQuantity == m_SpecifiedQuantity;
                        break;
                    case MissionConfig.OBJECTIVE.EQUAL_LESS:
                        bUnlock = m_CurrentQuantity <= m_SpecifiedQuantity;
                        break;
                    case MissionConfig.OBJECTIVE.EQUAL_MORE:
                        bUnlock = m_CurrentQuantity >= m_SpecifiedQuantity;
                        break;
                    case MissionConfig.OBJECTIVE.LESS:
                        bUnlock = m_CurrentQuantity < m_SpecifiedQuantity;
                        break;
                    case MissionConfig.OBJECTIVE.MORE:
                        bUnlock = m_CurrentQuantity > m_SpecifiedQuantity;
                        break;
                }

                if (bUnlock)
                    UnlockMission();
            }
        }
    }

    public override string Info
    {
        get 
        {
            string comparison = string.Empty;
            switch (m_SpecifiedObjective)
            {
                case MissionConfig.OBJECTIVE.EQUAL:
                    comparison = " == ";
                    break;
                case MissionConfig.OBJECTIVE.EQUAL_LESS:
                    comparison = " <= ";
                    break;
                case MissionConfig.OBJECTIVE.EQUAL_MORE:
                    comparison = " >= ";
                    break;
                case MissionConfig.OBJECTIVE.LESS:
                    comparison = " < ";
                    break;
                case MissionConfig.OBJECTIVE.MORE:
                    comparison = " > ";
                    break;
            }

            // Level 0 means any level, so the level suffix is only added for a specific level.
            if (m_SpecifiedLevel > 0)
            {
                return string.Format("{0} | {1} {2} {3} in LEVEL {4} ", Type.ToString(), m_SpecifiedItem, comparison, m_SpecifiedQuantity, m_SpecifiedLevel);
            }
            else
            {
                return string.Format("{0} | {1} {2} {3} ", Type.ToString(), m_SpecifiedItem, comparison, m_SpecifiedQuantity);
            }
        }
    }

    /// <summary>
    /// Clears the count only when resetting is enabled and the mission is still locked; unlike
    /// Reset(int) it does not look at levels.
    /// </summary>
    public override void Reset()
    {
        if (m_ResetOnLevelCompleted)
        {
            if (!Unlocked)
            {
                OnReset();
            }
        }
    }

    /*
     * Force reset regardless of any condition
     * Usefull when no level information associated to the mission
     */
    public void ForceReset()
    {
        OnReset();
    }

    /// <summary>
    /// Example: specified level 4; Reset(4) clears the count and Reset(2) does nothing; with
    /// specified level 0 any level clears it.
    /// </summary>
    public override void Reset(int i_Level)
    {
        if (m_ResetOnLevelCompleted)
        {
            if (!Unlocked)
            {
                if (m_SpecifiedLevel == 0 || i_Level == m_SpecifiedLevel)
                {
                    OnReset();
                }
            }
        }
    }

    /// <summary>
    /// Keeps the final count of an unlocked mission, so every reset path leaves completed missions
    /// as they are.
    /// </summary>
    protected override void OnReset()
    {
        if (!Unlocked)
            m_CurrentQuantity = 0;
    }

    public override void Load(XmlTool.XmlNode i_SavedData)
    {
        base.Load(i_SavedData);
        // Restores the count from the XML save after the base flags.
        m_CurrentQuantity = i_SavedData.GetChild("currentQuantity").GetElementAsFloat();
    }

    public override void SaveBinaryConfiguration(BinaryWriter ao_OutputStream)
    {
        base.SaveBinaryConfiguration(ao_OutputStream);
        // Appended after the base record in this fixed order; LoadBinaryConfiguration reads the
        // same six fields in the same order.
        SbkSerializer<int>.Write(ao_OutputStream, m_SpecifiedLevel);
        SbkSerializer<float>.Write(ao_OutputStream, m_SpecifiedQuantity);
        SbkSerializer<int>.Write(ao_OutputStream, (int)m_SpecifiedItem);
        SbkSerializer<int>.Write(ao_OutputStream, (int)m_SpecifiedObjective);
        SbkSerializer<bool>.Write(ao_OutputStream, m_Incremental);
        SbkSerializer<bool>.Write(ao_OutputStream, m_ResetOnLevelCompleted);
    }

    public override void LoadBinaryConfiguration(BinaryReader ao_InputStream)
    {
        base.LoadBinaryConfiguration(ao_InputStream);
		// Reused for both enums, which the stream holds as ints.
		int iParse = 0;
        SbkSerializer<int>.Read(ao_InputStream, ref m_SpecifiedLevel);
        SbkSerializer<float>.Read(ao_InputStream, ref m_SpecifiedQuantity);
        SbkSerializer<int>.Read(ao_InputStream, ref iParse);
        m_SpecifiedItem = (MissionConfig.ITEM)iParse;
        SbkSerializer<int>.Read(ao_InputStream, ref iParse);
        m_SpecifiedObjective = (MissionConfig.OBJECTIVE)iParse;
        SbkSerializer<bool>.Read(ao_InputStream, ref m_Incremental);
        SbkSerializer<bool>.Read(ao_InputStream, ref m_ResetOnLevelCompleted);
    }

    public override void LoadXMLConfiguration(XmlTool.XmlNode i_SavedData)
    {
        base.LoadXMLConfiguration(i_SavedData);
        m_SpecifiedLevel = i_SavedData.GetChild("specifiedLevel").GetElementAsInt();
        // The target is read as a float, so fractional targets such as 2.5 are allowed.
        m_SpecifiedQuantity = i_SavedData.GetChild("specifiedQuantity").GetElementAsFloat();
        m_SpecifiedItem = MissionConfig.GetItemEnumFromString(i_SavedData.GetChild("specifiedItem").GetElement());
        m_SpecifiedObjective = MissionConfig.GetObjectiveEnumFromString(i_SavedData.GetChild("specifiedObjective").GetElement());
        m_Incremental = i_SavedData.GetChild("incremental").GetElementAsBool();
        m_ResetOnLevelCompleted = i_SavedData.GetChild("resetOnLevelCompleted").GetElementAsBool();

    }

    public override string ConfigData
    {
        get
        {
            string missionData = base.ConfigData;

            missionData += string.Format("\n\t\t<specifiedLevel>{0}</specifiedLevel>", m_SpecifiedLevel);
            // Enums are written by name, matching the strings LoadXMLConfiguration passes to the
            // MissionConfig parsers.
            missionData += string.Format("\n\t\t<specifiedQuantity>{0}</specifiedQuantity>", m_SpecifiedQuantity);
            missionData += string.Format("\n\t\t<specifiedItem>{0}</specifiedItem>", m_SpecifiedItem);
            missionData += string.Format("\n\t\t<specifiedObjective>{0}</specifiedObjective>", m_SpecifiedObjective);
            missionData += string.Format("\n\t\t<incremental>{0}</incremental>", (m_Incremental) ? "true" : "false");
            missionData += string.Format("\n\t\t<resetOnLevelCompleted>{0}</resetOnLevelCompleted>", (m_ResetOnLevelCompleted) ? "true" : "false");

            return missionData;
        }
    }

    /// <summary>
    /// Writes the count and every configuration field except m_ResetOnLevelCompleted, so that flag
    /// keeps its configured value when LoadDerivedData runs.
    /// </summary>
    protected override void SaveDerivedData(BinaryWriter ao_OutputStream)
    {
        SbkSerializer<float>.Write(ao_OutputStream, m_CurrentQuantity);
        SbkSerializer<int>.Write(ao_OutputStream, m_SpecifiedLevel);
        SbkSerializer<float>.Write(ao_OutputStream, m_SpecifiedQuantity);
        SbkSerializer<int>.Write(ao_OutputStream, (int)m_SpecifiedItem);
        SbkSerializer<int>.Write(ao_OutputStream, (int)m_SpecifiedObjective);
        SbkSerializer<bool>.Write(ao_OutputStream, m_Incremental);
    }

    /// <summary>
    /// Mirrors SaveDerivedData field for field; a change to one order must be made in the other.
    /// </summary>
    protected override void LoadDerivedData(BinaryReader ao_InputStream)
    {
        SbkSerializer<float>.Read(ao_InputStream, ref m_CurrentQuantity);
        SbkSerializer<int>.Read(ao_InputStream, ref m_SpecifiedLevel);
        SbkSerializer<float>.Read(ao_InputStream, ref m_SpecifiedQuantity);
        int iLoadInt = 0;
        SbkSerializer<int>.Read(ao_InputStream, ref iLoadInt);
        m_SpecifiedItem = (MissionConfig.ITEM)iLoadInt;
        SbkSerializer<int>.Read(ao_InputStream, ref iLoadInt);
        m_SpecifiedObjective = (MissionConfig.OBJECTIVE)iLoadInt;
        SbkSerializer<bool>.Read(ao_InputStream, ref m_Incremental);
    }
}
