/*
 * Unlocks a mission when a level-completion event matches its level, where a specified level of 0
 * accepts any level.
 */
using System;
using System.IO;
using XmlTool;
using SbkSerialization;

public class LevelCompletionMission : BaseMission
{
	/// <summary>
	/// 0 matches every level; Info still prints the number.
	/// </summary>
	protected int	m_SpecifiedLevel;

	public LevelCompletionMission() : base()
    {
        Type = MissionConfig.TYPE.LEVEL_COMPLETION;
    }

	/// <summary>
	/// All or nothing: 0 until unlocked, then 100.
	/// </summary>
	public override int Progress 
	{
		get 
		{
	        if (Unlocked)
	            return 100;
	        return 0;
	    }
	}

    public override void Notify(BaseMissionStruct i_Struct)
    {
        // The payload must be a LevelCompletionMissionStruct. With level 3 specified, a report for
        // level 3 unlocks and one for level 2 does nothing.
        int levelComplete = (i_Struct as LevelCompletionMissionStruct).Level;
		if( m_SpecifiedLevel == 0 || levelComplete == m_SpecifiedLevel )
        {
            UnlockMission();
        }
    }

    public override string Info
    {
		get { return string.Format("{0} | COMPLETE LEVEL {1} ", Type.ToString(), m_SpecifiedLevel); }
    }
    
    public override void SaveBinaryConfiguration(BinaryWriter ao_OutputStream)
    {
		base.SaveBinaryConfiguration(ao_OutputStream);
        // Written after all base fields; LoadBinaryConfiguration reads it back at the same
        // position.
        SbkSerializer<int>.Write(ao_OutputStream, m_SpecifiedLevel);
    }

    public override void LoadBinaryConfiguration(BinaryReader ao_InputStream)
    {
		base.LoadBinaryConfiguration(ao_InputStream);
        SbkSerializer<int>.Read(ao_InputStream, ref m_SpecifiedLevel);
    }
    
    public override void LoadXMLConfiguration(XmlTool.XmlNode i_SavedData)
    {
		base.LoadXMLConfiguration(i_SavedData);
        m_SpecifiedLevel = i_SavedData.GetChild("specifiedLevel").GetElementAsInt();
    }

    public override string ConfigData
    {
        get
        {
            string missionData = base.ConfigData;

            missionData += string.Format("\n\t\t<specifiedLevel>{0}</specifiedLevel>", m_SpecifiedLevel);

            return missionData;
        }
    }
}
