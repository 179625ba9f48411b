/*
 * Wraps FlurryAgent for analytics. Awake starts a session with the API key and logs an active-user
 * event, OnDestroy ends the session, and the instance methods forward a user ID or named events to
 * FlurryAgent.Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryManager : MonoBehaviour {

	private string mANDROID_API_KEY="YOUR_FLURRY_API_KEY";
	/// <summary>
	/// Event names for LogEvent; Awake sends s_Event_ActiveUser each time a session starts.
	/// </summary>
	public const string s_Event_Game_Start="Game Start";
	public const string s_Event_ActiveUser="Active User";
	public const string s_Event_CodeEntry="Code Entry";
	public const string s_Event_ShopPurchase="Shop Purchase";
	
	private const string mPURCHASE="PURCHASE_MONEY";
	private const string mENDLEVEL="LEVEL_INFO_000";
	
	private Dictionary<string,string> mPurchaseDict=null;
	private Dictionary<string,string> mEndLevelDict=null;
	
	private static FlurryManager instance=null;
	public static FlurryManager Instance{get{return instance;}}
	
	void Awake()
	{
		instance=this;
		FlurryAgent.Instance.onStartSession(mANDROID_API_KEY);
		LogEvent(s_Event_ActiveUser);
	}
	
	void OnDestroy()
	{
		FlurryAgent.Instance.onEndSession();
		instance=null;
	}
	
	public void LogUser(string i_Id)
	{
		FlurryAgent.Instance.setUserID(i_Id);
	}
	
	public void LogEvent(string sEventName)
	{
		FlurryAgent.Instance.logEvent(sEventName);
	}
	
	/// <summary>
	/// Logs event ev with the dictionary's key-value pairs attached as its parameters.
	/// </summary>
	public void SendEventWithPAram(string ev,Dictionary<string,string> dico)
	{
		FlurryAgent.Instance.logEvent(ev,dico);
	}
}
