using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton object pool: copies of a prefab made ahead, inactive, kept under the prefab's name.
/// </summary>
public class PoolManager : MonoBehaviour
{
	static PoolManager m_Instance;
	public static PoolManager Instance { get { return m_Instance; } }

	Dictionary<string, List<GameObject>> m_Pools = new Dictionary<string, List<GameObject>>();

	void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this;
		}
	}

	void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	/// <summary>
	/// Loads `category/name` and makes i_Count inactive copies. The count travels as the load id.
	/// </summary>
	public void AddPrefabToPool(string i_Category, string i_Name, object i_Unused, int i_Count)
	{
		Data.Load(i_Category, i_Name, typeof(GameObject), OnPrefabLoaded, i_Count.ToString());
	}

	void OnPrefabLoaded(string i_Count, Object i_Prefab)
	{
		List<GameObject> l_Pool = new List<GameObject>();
		for (int l_Index = 0; l_Index < int.Parse(i_Count); l_Index++)
		{
			GameObject l_Object = Instantiate(i_Prefab) as GameObject;
			l_Object.SetActive(false);
			l_Object.GetComponent<AbstractPoolObject>().OnPool();
			l_Pool.Add(l_Object);
		}
		m_Pools[i_Prefab.name] = l_Pool;
	}

	public void RemovePrefabFromPool(string i_Name)
	{
		List<GameObject> l_Pool;
		// Already gone when a level load cleared the pool first.
		if (m_Pools.TryGetValue(i_Name, out l_Pool))
		{
			foreach (GameObject l_Object in l_Pool)
			{
				Destroy(l_Object);
			}
			m_Pools.Remove(i_Name);
		}
	}

	public void ClearPool()
	{
		foreach (string l_Name in new List<string>(m_Pools.Keys))
		{
			RemovePrefabFromPool(l_Name);
		}
	}
}
