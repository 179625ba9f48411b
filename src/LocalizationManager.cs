using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton string table read from Resources/Localization/strings: one `key=value` a line, `\n`
/// in a value for a new line, lines starting with # ignored. An unknown key returns the key.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
	const string TABLE_PATH = "Localization/strings";

	static LocalizationManager m_Instance;
	public static LocalizationManager Instance { get { return m_Instance; } }

	Dictionary<string, string> m_Strings = new Dictionary<string, string>();

	void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this;
		}

		TextAsset l_Table = Resources.Load(TABLE_PATH, typeof(TextAsset)) as TextAsset;
		foreach (string l_Line in l_Table.text.Split('\n'))
		{
			int l_Separator = l_Line.IndexOf('=');
			if (l_Separator > 0 && !l_Line.StartsWith("#"))
			{
				m_Strings[l_Line.Substring(0, l_Separator)] = l_Line.Substring(l_Separator + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
	}

	void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	public string GetString(string i_Key)
	{
		string l_Value;
		return m_Strings.TryGetValue(i_Key, out l_Value) ? l_Value : i_Key;
	}
}
