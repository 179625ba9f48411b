/*
 * Fills the health, attack and defence labels from one of three sources chosen in Init: the
 * current player hero, a single part item, or given hero stats. Only player mode subscribes
 * RefreshStats to the stat-change callback, and OnDestroy unsubscribes under the same flag.
 */
using UnityEngine;

public class StatsDisplay : MonoBehaviour {

	#region IHM
	
	public	SpriteText		m_Health_Text;
	public	SpriteText		m_Sword_Text;
	public	SpriteText		m_Shield_Text;

	#endregion
	

	
	#region Datas

		private PartItem				m_PartItem;
		private InfoStatPlayer			m_InfoStatPlayer;
		/// <summary>
		/// Defaults to true, so OnDestroy unsubscribes even if Init never ran. Removing a delegate
		/// that was never added does nothing.
		/// </summary>
		private bool					m_Stats_From_Player = true;

	#endregion

#region OBJECT METHOD

	private void OnDestroy()
	{
		m_Health_Text = null;
		m_Sword_Text = null;
		m_Shield_Text = null;
		if (m_Stats_From_Player)
		{
			CurrentUserManager.CallbackStatsChange 	-= RefreshStats;
		}
	}	

	private void Awake()
	{
	}

#endregion



#region
	
	/// <summary>
	/// Labels stay untouched until Init runs. With player mode off and both objects null, nothing
	/// is written.
	/// </summary>
	public void Init(bool i_StatsForPlayer, PartItem i_Item, InfoStatPlayer i_InfoStatPlayer)
	{
		m_Stats_From_Player = i_StatsForPlayer;
		m_PartItem = i_Item;
		m_InfoStatPlayer = i_InfoStatPlayer;

		if (m_Stats_From_Player)
		{
			CurrentUserManager.CallbackStatsChange 	+= RefreshStats;
		}

		RefreshStats();
	}

	private void RefreshStats()
	{
		if (m_Stats_From_Player)
		{
			GlobalStat l_Stat = CurrentUserManager.Instance.CurrentHero.GenerateBaseStat();
			
			m_Health_Text.Text = l_Stat.Hp.ToString();
			m_Sword_Text.Text = l_Stat.Atk.ToString();
			// Def is shown multiplied by 100 in G7 format, so 0.15 displays as 15.
			m_Shield_Text.Text = (l_Stat.Def * 100).ToString("G7");
		}
		else if (m_PartItem != null)
		{
			// Item bonuses get a "+" only when they are positive; zero or negative values print as
			// they are, and a non-positive Def is not scaled by 100.
			string hp = m_PartItem.m_InfoStat.Hp.ToString();
			if (m_PartItem.m_InfoStat.Hp > 0)
			{
				hp = "+" + m_PartItem.m_InfoStat.Hp.ToString();
			}
			
			string atk = m_PartItem.m_InfoStat.Atk.ToString();
			if(m_PartItem.m_InfoStat.Atk > 0)
			{
				atk = "+" + m_PartItem.m_InfoStat.Atk.ToString();
			}
			
			string def = m_PartItem.m_InfoStat.Def.ToString();
			if(m_PartItem.m_InfoStat.Def > 0)
			{
				def = "+" + (m_PartItem.m_InfoStat.Def * 100).ToString("G7");
			}
			
			m_Health_Text.Text = hp;
			m_Sword_Text.Text = atk;
			m_Shield_Text.Text = def;
		}
		else if (m_InfoStatPlayer != null)
		{
			m_Health_Text.Text = m_InfoStatPlayer.BaseStat.Hp.ToString();
			m_Sword_Text.Text = m_InfoStatPlayer.BaseStat.Atk.ToString();
			m_Shield_Text.Text = (m_InfoStatPlayer.BaseStat.Def * 100).ToString("G7");
		}
	}

#endregion
}
