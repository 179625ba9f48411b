// Stand-in for the Flurry analytics plugin (a service): records and logs what it is asked; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public class FlurryAgent
{
	static readonly FlurryAgent s_Instance = new FlurryAgent();
	public static FlurryAgent Instance { get { return s_Instance; } }

	public bool m_SessionStarted;
	public string m_UserId;
	/// <summary>Every event logged, with its parameters (null for none).</summary>
	public readonly List<KeyValuePair<string, Dictionary<string, string>>> m_Events = new List<KeyValuePair<string, Dictionary<string, string>>>();

	public void onStartSession(string i_ApiKey)
	{
		m_SessionStarted = true;
		Debug.Log("[flurry] session started");
	}

	public void onEndSession()
	{
		m_SessionStarted = false;
		Debug.Log("[flurry] session ended");
	}

	public void setUserID(string i_UserId)
	{
		m_UserId = i_UserId;
	}

	public void logEvent(string i_EventId)
	{
		logEvent(i_EventId, null);
	}

	public void logEvent(string i_EventId, Dictionary<string, string> i_Parameters)
	{
		m_Events.Add(new KeyValuePair<string, Dictionary<string, string>>(i_EventId, i_Parameters));
		Debug.Log("[flurry] " + i_EventId);
	}
}
