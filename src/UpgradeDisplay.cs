/*
 * Shows one upgrade level of a part item: InitUpgrade stores the item and a stat bonus, then
 * ShowInfos sets the icon frame by item type, the bonus text and the level label.
 */
using UnityEngine;
using System.Text;

public class UpgradeDisplay : MonoBehaviour {
	
	#region IHM
	
		public PackedSprite m_IcoStat;
	
		public SpriteText	m_StatAdd;	
		public SpriteText	m_LevelDisplay;
	
	#endregion

	private PartItem	m_PartItem;
	private int			m_Stats;
	
	public void InitUpgrade(PartItem _part, int _stats)
	{
		m_PartItem = _part;
		m_Stats = _stats;
		
		ShowInfos ();
	}
	
	private void ShowInfos()
	{		
		// Frames 0, 1 and 2 match weapon, shield and flag; any other type leaves the icon and
		// bonus text unchanged.
		switch( m_PartItem.m_TypeItem )
		{
			case PartItem.TYPEITEM.Weapon:
				m_IcoStat.PlayAnim(0);
				m_StatAdd.Text ="+" + m_Stats.ToString();
				break;
			case PartItem.TYPEITEM.Shield:
				m_IcoStat.PlayAnim(1);
				m_StatAdd.Text ="+" + m_Stats.ToString();
				break;
			case PartItem.TYPEITEM.Flag:
				m_IcoStat.PlayAnim(2);
				m_StatAdd.Text ="+" + m_Stats.ToString();
				break;
		}
			
		// Level is shown 1-based, so an m_UpgradeLevel of 2 reads as 3.
		m_LevelDisplay.Text = LocalizationManager.Instance.GetString("Item_Level").Replace("{0}",  (m_PartItem.m_UpgradeLevel + 1).ToString());
	}
}
