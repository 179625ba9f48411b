// Stand-in for the Google Play expansion-file (OBB) downloader plugin: no download happens.
using UnityEngine;

public static class GooglePlayDownloader
{
	/// <summary>Times a download was asked.</summary>
	public static int s_FetchCount;

	/// <summary>The main OBB present on the device: none, unless a test puts one.</summary>
	public static string s_MainOBBPath;

	public static void FetchOBB()
	{
		s_FetchCount++;
		Debug.Log("[obb] download asked (no downloader)");
	}

	/// <summary>The device's expansion-file folder.</summary>
	public static string GetExpansionFilePath()
	{
		return "Android/obb";
	}

	/// <summary>As on the device, the main OBB is looked for in the folder given: none without one.</summary>
	public static string GetMainOBBPath(string i_ExpansionFilePath)
	{
		return i_ExpansionFilePath == null ? null : s_MainOBBPath;
	}
}
