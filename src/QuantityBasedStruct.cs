/// <summary>
/// Achievement event payload: which item changed, by how much, and on which level.
/// </summary>
public class QuantityBasedStruct
{
	public AchievementConfig.ITEM m_SpecifiedItem;
	public int m_SpecifiedQuantity;
	public int m_SpecifiedLevel;

	public QuantityBasedStruct(AchievementConfig.ITEM i_Item, int i_Quantity, int i_Level)
	{
		m_SpecifiedItem = i_Item;
		m_SpecifiedQuantity = i_Quantity;
		m_SpecifiedLevel = i_Level;
	}
}
