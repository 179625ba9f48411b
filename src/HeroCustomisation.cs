using UnityEngine;

/// <summary>
/// On the hero prefab: shows the weapon, shield and flag meshes under their anchors, one of each
/// type, and keeps which nation FX is shown.
/// </summary>
public class HeroCustomisation : MonoBehaviour
{
	public Transform m_AnchorWeapon;
	public Transform m_AnchorShield;
	public Transform m_AnchorFlag;

	private GameObject m_Weapon;
	private GameObject m_Shield;
	private GameObject m_Flag;

	private CustomisationScreen.Customisation_Category m_FxCategory;
	private GlobalStat.NATION m_FxNation;

	/// <summary>
	/// Shows the equipped item of each type. A type with nothing equipped shows none.
	/// </summary>
	public void UpdateItemsForEquip()
	{
		UpdateItemWeapon(CurrentUserManager.Instance.GetCurrentEquip(PartItem.TYPEITEM.Weapon));
		UpdateItemShield(CurrentUserManager.Instance.GetCurrentEquip(PartItem.TYPEITEM.Shield));
		UpdateItemFlag(CurrentUserManager.Instance.GetCurrentEquip(PartItem.TYPEITEM.Flag));
	}

	public void UpdateItemWeapon(PartItem i_Item)
	{
		Destroy(m_Weapon);
		if (i_Item != null)
		{
			Data.Load(i_Item.m_InfoStat.m_MeshPath, i_Item.m_InfoStat.m_MeshName, typeof(GameObject), OnWeaponLoaded);
		}
	}

	public void UpdateItemShield(PartItem i_Item)
	{
		Destroy(m_Shield);
		if (i_Item != null)
		{
			Data.Load(i_Item.m_InfoStat.m_MeshPath, i_Item.m_InfoStat.m_MeshName, typeof(GameObject), OnShieldLoaded);
		}
	}

	public void UpdateItemFlag(PartItem i_Item)
	{
		Destroy(m_Flag);
		if (i_Item != null)
		{
			Data.Load(i_Item.m_InfoStat.m_MeshPath, i_Item.m_InfoStat.m_MeshName, typeof(GameObject), OnFlagLoaded);
		}
	}

	/// <summary>
	/// No FX art: only the category and nation to show are kept.
	/// </summary>
	public void ShowFxNation(CustomisationScreen.Customisation_Category i_Category, GlobalStat.NATION i_Nation)
	{
		m_FxCategory = i_Category;
		m_FxNation = i_Nation;
	}

	private void OnWeaponLoaded(string i_Id, Object i_ObjectLoaded)
	{
		m_Weapon = AttachItem(i_ObjectLoaded, m_AnchorWeapon);
	}

	private void OnShieldLoaded(string i_Id, Object i_ObjectLoaded)
	{
		m_Shield = AttachItem(i_ObjectLoaded, m_AnchorShield);
	}

	private void OnFlagLoaded(string i_Id, Object i_ObjectLoaded)
	{
		m_Flag = AttachItem(i_ObjectLoaded, m_AnchorFlag);
	}

	private GameObject AttachItem(Object i_Mesh, Transform i_Anchor)
	{
		GameObject l_Item = Instantiate(i_Mesh) as GameObject;
		l_Item.transform.parent = i_Anchor;
		l_Item.transform.localPosition = Vector3.zero;
		l_Item.transform.localRotation = Quaternion.identity;
		return l_Item;
	}
}
