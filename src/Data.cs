using System;
using Object = UnityEngine.Object;

/// <summary>
/// Resource facade: loads `category/name` from a bundle or Resources through ResourcesManager and
/// calls back with (loadId, object), the object being null when nothing was found.
/// </summary>
public static class Data
{
	public static void Load(string i_Category, string i_Name, Type i_Type, Callback<string, Object> i_Callback, string i_LoadID = "", bool i_ForceCloseBundle = false)
	{
		ResourcesManager.Instance.GetResource(i_Category, i_Name, i_Type, i_Callback, i_LoadID, i_ForceCloseBundle);
	}
}
