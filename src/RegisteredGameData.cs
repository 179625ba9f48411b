/*
 * Bundles a manager id with its load, save and reset callbacks for ProfileManager. The enum
 * constructor stores the enum's name, so ManagerId.Options becomes "Options".
 */
using System.IO;
using UnityEngine;
using DravatroSerialization;

public class RegisteredGameData
{
	
	public string managerId;
	public Callback<BinaryReader> m_loadFunction;
	public Callback<BinaryWriter> m_saveFunction;
	public Callback m_resetFunction;
	
	
    public RegisteredGameData(string id, Callback<BinaryReader> load, Callback<BinaryWriter> save, Callback reset)
    {
        managerId = id;
        m_loadFunction = load; 
        m_saveFunction = save;
		m_resetFunction = reset;
    }

	/// <summary>
	/// Leaves every field null.
	/// </summary>
	public RegisteredGameData(){		
	}
	
    
    public RegisteredGameData(ProfileManager.ManagerId id, Callback<BinaryReader> load, Callback<BinaryWriter> save, Callback reset)
    {
        managerId = id.ToString();
        m_loadFunction = load;
        m_saveFunction = save;
        m_resetFunction = reset;
    }

}
