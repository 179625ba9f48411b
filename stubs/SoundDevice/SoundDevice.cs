// Stand-in for the audio middleware/device: records and logs what it is asked to play; no sound is produced.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class SoundDevice
{
	/// <summary>
	/// Every request in order, e.g. "play mus_dr_menu", "stop ui_wcisc_coin_in", "volume mus_dr_game 0.1".
	/// </summary>
	public static readonly List<string> Posted = new List<string>();

	public static void Post(string i_Event, string i_Action)
	{
		Record(i_Action + " " + i_Event);
	}

	public static void SetVolume(string i_Event, float i_Volume)
	{
		Record("volume " + i_Event + " " + i_Volume.ToString(CultureInfo.InvariantCulture));
	}

	static void Record(string i_Request)
	{
		Posted.Add(i_Request);
		Debug.Log("[sound] " + i_Request);
	}
}
