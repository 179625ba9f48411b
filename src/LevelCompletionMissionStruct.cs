/// <summary>
/// Event payload carrying the number of the level that was completed.
/// </summary>
public class LevelCompletionMissionStruct : BaseMissionStruct
{
	public int m_iSpecifiedLevel;

	public LevelCompletionMissionStruct(int i_Level)
	{
        m_iSpecifiedLevel = i_Level;
	}
	
	public int Level
	{
		get { return m_iSpecifiedLevel; }
	}	
}
