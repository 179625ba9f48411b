/*
 * Keeps objects alive across scene loads in a singleton directory keyed by integer id. The object
 * is not destroyed on load when m_DontDestroyOnLoad is set. A stored GameObject is parented under
 * this manager and deactivated. Retrieving it removes the entry and gives it a new parent. Plain
 * objects are kept as they are.
 */
using UnityEngine;
using System.Collections.Generic;

public class PersistenceManager : MonoBehaviour
{
	private static PersistenceManager m_Instance;
	private Dictionary<int, object> m_ObjectDirectory;

	public bool m_DontDestroyOnLoad = true;


	#region Instancing
	
	public static PersistenceManager Instance{ get{ return m_Instance;}}

	private void Initialize()
	{
		m_ObjectDirectory = new Dictionary<int, object>();
	}

	private void Awake()
	{
		if( m_DontDestroyOnLoad )
		{
			Object.DontDestroyOnLoad( gameObject );
		}
		
		if(m_Instance == null){
			m_Instance = this;
			m_Instance.Initialize();
		}
		else{
			
		}
	}

	#endregion

	public void PersistObject( int Id, GameObject aPersistee )
	{
		// Dictionary.Add throws on a duplicate id, so an id must be retrieved or cleared before it
		// is stored again.
		m_ObjectDirectory.Add( Id, aPersistee );
		aPersistee.transform.parent = transform;
		aPersistee.SetActive( false );
	}

	public void PersistObject(int Id, object aPersistee)
	{
		m_ObjectDirectory.Add(Id, aPersistee);
	}

	public GameObject RetreiveObject( int Id, Transform aNewParent )
	{
		GameObject l_Retreived = null;

		// An id stored through the object overload is left for RetreiveObject(int).
		if( m_ObjectDirectory.ContainsKey( Id ) && m_ObjectDirectory[Id] is GameObject )
		{
			l_Retreived =  m_ObjectDirectory[Id] as GameObject;
			// Retrieval removes the entry, so a second call with the same id returns null. The
			// object keeps the inactive state it was given when stored.
			m_ObjectDirectory.Remove( Id );

			l_Retreived.transform.parent = aNewParent;
		}

		// Null when the id is absent or holds no GameObject.
		return l_Retreived;
	}

	public object RetreiveObject(int Id)
	{
		object l_Retreived = null;

		if (m_ObjectDirectory.ContainsKey(Id))
		{
			l_Retreived = m_ObjectDirectory[Id];
			m_ObjectDirectory.Remove(Id);
		}

		return l_Retreived;
	}

	public bool ContainsKey(int Id){ return m_ObjectDirectory.ContainsKey(Id); }

	public void Clear()
	{
		m_ObjectDirectory.Clear();
	}

}
