using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The start scene's managers that hold the player's data; the profile is selected as the studio
/// splash selects it.
/// </summary>
public static class Managers
{
	public const string MISSIONS = "<missions>{0}</missions>";

	/// <summary>One mission of the XML mission config (fields as LoadXMLConfiguration reads them).</summary>
	public static string Mission(int i_Id, string i_Type, int i_Tier, string i_Item = "FLY", float i_Quantity = 3, string i_Objective = "EQUAL_MORE", bool i_Incremental = true, int i_Level = 0, int i_Reward = 50)
	{
		return string.Format("<mission id=\"{0}\"><stringID>M{0}</stringID><type>{1}</type><group>GLOBAL</group><name>Name{0}</name>"
			+ "<description>Desc{0}</description><earneddescription>Earned{0}</earneddescription><secretDescription>S</secretDescription>"
			+ "<points>10</points><secret>false</secret><iconid>0</iconid><soundeffectid>0</soundeffectid><Tier>{2}</Tier><Reward>{3}</Reward><Slot>-1</Slot>"
			+ "<specifiedLevel>{4}</specifiedLevel><specifiedQuantity>{5}</specifiedQuantity><specifiedItem>{6}</specifiedItem>"
			+ "<specifiedObjective>{7}</specifiedObjective><incremental>{8}</incremental><resetOnLevelCompleted>false</resetOnLevelCompleted></mission>",
			i_Id, i_Type, i_Tier, i_Reward, i_Level, i_Quantity, i_Item, i_Objective, i_Incremental ? "true" : "false");
	}

	/// <summary>
	/// Writes the mission config as the game's tools do: the XML read by LoadMissionsFromConfigSource,
	/// then SaveBinary into the Resources folder, where MissionManager reads it.
	/// </summary>
	public static void WriteMissionConfig(string i_Missions)
	{
		string l_Resources = Path.Combine(Host.DataPath, "Resources");
		File.WriteAllText(Path.Combine(l_Resources, "Missions.xml"), string.Format(MISSIONS, i_Missions));
		MissionConfigXMLResources l_Config = new GameObject("Tool").AddComponent<MissionConfigXMLResources>();
		List<BaseMission> l_List = l_Config.LoadMissionsFromConfigSource();
		MissionConfigXMLResources.SaveBinary(l_List, Path.Combine(l_Resources, "MissionsBinary.bytes"));
		Object.Destroy(l_Config.gameObject);
	}

	public static GameObject Create()
	{
		GameObject l_Root = ApplicationLauncher.CreateManagers();
		l_Root.SetActive(true);
		Host.Frame();
		ProfileManager.Instance.InitProfileManager();
		ProfileManager.Instance.SelectProfile("Guess");
		Host.Frame();
		return l_Root;
	}

	/// <summary>Destroys the managers, as quitting the program does, leaving the saves on disk.</summary>
	public static void Destroy(GameObject i_Root)
	{
		Object.Destroy(i_Root);
		Host.Frame();
	}
}
