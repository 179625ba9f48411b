// Stand-in for the EZ GUI UI kit (outside code), written from its callers: a scrolling list of items.
using System.Collections.Generic;
using UnityEngine;

// Makes the list item of an index (the 4th parameter of UIScrollList.SetupScroll).
public delegate GameObject UIScrollListItemCreator(int i_Index);

public class UIScrollList : MonoBehaviour
{
	public List<GameObject> m_Items = new List<GameObject>();

	// The item scrolled to.
	public int m_ScrollIndex;

	// Makes i_Count items from index i_First through the creator; all are kept (nothing is drawn,
	// so i_Visible changes nothing). A creator may give no item.
	public void SetupScroll(int i_First, int i_Count, int i_Visible, UIScrollListItemCreator i_Creator)
	{
		for (int l_Index = i_First; l_Index < i_First + i_Count; l_Index++)
		{
			GameObject l_Item = i_Creator(l_Index);
			if (l_Item != null)
				AddItem(l_Item);
		}
	}

	public void ClearList(bool i_Destroy)
	{
		foreach (GameObject l_Item in m_Items)
		{
			if (i_Destroy)
				Destroy(l_Item);
			else
				l_Item.transform.parent = null;
		}
		m_Items.Clear();
	}

	// The item goes under the list.
	public void AddItem(GameObject i_Item)
	{
		i_Item.transform.parent = transform;
		m_Items.Add(i_Item);
	}

	public void ScrollToItem(int i_Index, float i_ScrollTime)
	{
		m_ScrollIndex = i_Index;
	}
}
