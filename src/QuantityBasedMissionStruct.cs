/// <summary>
/// Event payload for QuantityBasedMission.Notify: an item kind, an amount that a mission either
/// adds to its count or takes as its new count, and the level where it happened.
/// </summary>
public class QuantityBasedMissionStruct : BaseMissionStruct
{
    public float m_SpecifiedQuantity; 
	public int m_SpecifiedLevel;
	public MissionConfig.ITEM m_SpecifiedItem; 

	public QuantityBasedMissionStruct(MissionConfig.ITEM i_Item, float i_Quantity, int i_Level)
	{
        m_SpecifiedItem = i_Item;
        m_SpecifiedQuantity = i_Quantity;
        m_SpecifiedLevel = i_Level;
	}
	
	public MissionConfig.ITEM Item
	{
		get { return m_SpecifiedItem; }
	}
	
	public float Quantity
	{
		get { return m_SpecifiedQuantity; }
	}

    public int Level
    {
        get { return m_SpecifiedLevel; }
    }	
}
