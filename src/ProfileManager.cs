using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Singleton save-file system. The global file sits in Application.persistentDataPath, the user
/// files in a folder named after the selected profile. A file holds one section per registered
/// manager, in registration order: a count, then for each section the manager id, the byte length
/// and the bytes its save function wrote.
/// </summary>
public class ProfileManager : MonoBehaviour
{
	public enum ManagerId
	{
		CurrentUser,
		Mission,
		Options,
		Bundle,
	}

	public enum GlobalFiles
	{
		GlobalFile,
	}

	public enum UserFiles
	{
		UserFile,
		Inventory,
	}

	static ProfileManager m_Instance;
	public static ProfileManager Instance { get { return m_Instance; } }

	Dictionary<GlobalFiles, List<RegisteredGameData>> m_GlobalData = new Dictionary<GlobalFiles, List<RegisteredGameData>>();
	Dictionary<UserFiles, List<RegisteredGameData>> m_UserData = new Dictionary<UserFiles, List<RegisteredGameData>>();
	// Null until a profile is selected: there are no user files before that.
	string m_Profile;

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

	#region Profile

	/// <summary>
	/// Reads the global file, which does not depend on the profile.
	/// </summary>
	public void InitProfileManager()
	{
		foreach (KeyValuePair<GlobalFiles, List<RegisteredGameData>> l_File in m_GlobalData)
		{
			LoadFile(GlobalPath(l_File.Key), l_File.Value);
		}
	}

	/// <summary>
	/// Makes i_Name the current profile and reads its user files.
	/// </summary>
	public void SelectProfile(string i_Name)
	{
		m_Profile = i_Name;
		foreach (UserFiles l_File in m_UserData.Keys)
		{
			LoadDataFromFile(l_File);
		}
	}

	#endregion

	#region Registration

	public void Register(RegisteredGameData i_Data, GlobalFiles i_File)
	{
		Add(Entries(m_GlobalData, i_File), i_Data);
	}

	public void Register(RegisteredGameData i_Data, UserFiles i_File)
	{
		Add(Entries(m_UserData, i_File), i_Data);
	}

	public void Unregister(ManagerId i_Id, GlobalFiles i_File)
	{
		Entries(m_GlobalData, i_File).RemoveAll(l_Data => l_Data.managerId == i_Id.ToString());
	}

	public void Unregister(ManagerId i_Id, UserFiles i_File)
	{
		Entries(m_UserData, i_File).RemoveAll(l_Data => l_Data.managerId == i_Id.ToString());
	}

	/// <summary>
	/// A manager has one section a file: registering again replaces its entry.
	/// </summary>
	static void Add(List<RegisteredGameData> i_Entries, RegisteredGameData i_Data)
	{
		i_Entries.RemoveAll(l_Data => l_Data.managerId == i_Data.managerId);
		i_Entries.Add(i_Data);
	}

	static List<RegisteredGameData> Entries<T>(Dictionary<T, List<RegisteredGameData>> i_Files, T i_File)
	{
		List<RegisteredGameData> l_Entries;
		if (!i_Files.TryGetValue(i_File, out l_Entries))
		{
			l_Entries = new List<RegisteredGameData>();
			i_Files.Add(i_File, l_Entries);
		}
		return l_Entries;
	}

	#endregion

	#region Files

	public void LoadAllFiles()
	{
		InitProfileManager();
		foreach (UserFiles l_File in m_UserData.Keys)
		{
			LoadDataFromFile(l_File);
		}
	}

	public void SaveAllFiles()
	{
		foreach (KeyValuePair<GlobalFiles, List<RegisteredGameData>> l_File in m_GlobalData)
		{
			SaveFile(GlobalPath(l_File.Key), l_File.Value);
		}
		SaveUserFiles();
	}

	public void SaveUserFiles()
	{
		foreach (UserFiles l_File in m_UserData.Keys)
		{
			SaveDataToFile(l_File);
		}
	}

	public void LoadDataFromFile(UserFiles i_File)
	{
		if (m_Profile != null)
		{
			LoadFile(UserPath(i_File), Entries(m_UserData, i_File));
		}
	}

	public void SaveDataToFile(UserFiles i_File)
	{
		if (m_Profile != null)
		{
			SaveFile(UserPath(i_File), Entries(m_UserData, i_File));
		}
	}

	static string GlobalPath(GlobalFiles i_File)
	{
		return Path.Combine(Application.persistentDataPath, "global.sav");
	}

	string UserPath(UserFiles i_File)
	{
		return Path.Combine(Application.persistentDataPath, m_Profile, i_File == UserFiles.UserFile ? "user.sav" : "inventory.sav");
	}

	/// <summary>
	/// Each manager reads its section of the file. A missing file or section, or a section that
	/// cannot be read (older, shorter), resets that manager's data instead.
	/// </summary>
	void LoadFile(string i_Path, List<RegisteredGameData> i_Entries)
	{
		Dictionary<string, byte[]> l_Sections = new Dictionary<string, byte[]>();
		if (File.Exists(i_Path))
		{
			try
			{
				using (BinaryReader l_Reader = new BinaryReader(File.OpenRead(i_Path)))
				{
					int l_Count = l_Reader.ReadInt32();
					for (int i = 0; i < l_Count; i++)
					{
						string l_Id = l_Reader.ReadString();
						l_Sections[l_Id] = l_Reader.ReadBytes(l_Reader.ReadInt32());
					}
				}
			}
			catch (Exception l_Exception)
			{
				Debug.Log("ProfileManager: " + i_Path + " unreadable, its data is reset (" + l_Exception.Message + ")");
				l_Sections.Clear();
			}
		}

		foreach (RegisteredGameData l_Data in i_Entries)
		{
			byte[] l_Bytes;
			if (!l_Sections.TryGetValue(l_Data.managerId, out l_Bytes))
			{
				l_Data.m_resetFunction();
				continue;
			}
			try
			{
				using (BinaryReader l_Reader = new BinaryReader(new MemoryStream(l_Bytes)))
				{
					l_Data.m_loadFunction(l_Reader);
				}
			}
			catch (Exception l_Exception)
			{
				Debug.Log("ProfileManager: " + l_Data.managerId + " in " + i_Path + " unreadable, its data is reset (" + l_Exception.Message + ")");
				l_Data.m_resetFunction();
			}
		}
	}

	/// <summary>
	/// The whole file is built in memory first, so a save that fails leaves the old file whole.
	/// </summary>
	void SaveFile(string i_Path, List<RegisteredGameData> i_Entries)
	{
		MemoryStream l_File = new MemoryStream();
		using (BinaryWriter l_Writer = new BinaryWriter(l_File))
		{
			l_Writer.Write(i_Entries.Count);
			foreach (RegisteredGameData l_Data in i_Entries)
			{
				MemoryStream l_Section = new MemoryStream();
				using (BinaryWriter l_SectionWriter = new BinaryWriter(l_Section))
				{
					l_Data.m_saveFunction(l_SectionWriter);
				}
				byte[] l_Bytes = l_Section.ToArray();
				l_Writer.Write(l_Data.managerId);
				l_Writer.Write(l_Bytes.Length);
				l_Writer.Write(l_Bytes);
			}
		}
		Directory.CreateDirectory(Path.GetDirectoryName(i_Path));
		File.WriteAllBytes(i_Path, l_File.ToArray());
	}

	#endregion
}
