/*
 * Stores a push registration token and, on Android, drains pending notifications from a Java
 * receiver class into a queue. Each CheckForNotification call then consumes one queued
 * notification and reports whether any was present.
 */
using UnityEngine;
using System.Collections.Generic;

public class PushNotifManager : MonoBehaviour
{
	public enum eAction
	{
		None,
	}
	
	public class Notification
	{
		public eAction m_Action;
		public uint m_LevelId;
	}
	
	public static PushNotifManager Instance
	{
		get{
			return m_Instance;
		}
	}

	public string PushNotifToken
	{
		get {
			return m_PushNotifToken;
		}
		set {
			m_PushNotifToken = value;
		}
	}
	
	bool m_HasNotifications = false;
	
	string m_PushNotifToken;
	
	List<Notification> m_Notifications;
	
	bool m_openPopup = false;
	
	uint m_nextLevelChallenge;
	

	static PushNotifManager m_Instance;

	// Handles instancing
	void Awake()
	{
		// No more instance exists so far, so assign it!
		if(m_Instance == null)
		{
			// Only the first instance is published; later copies still run, but Instance keeps
			// pointing at the first.
			m_Instance = this;
		}
		
		m_Notifications = new List<Notification>(8);
	}

	// Cleaning Up
	void OnDestroy()
	{
		// Clears the static reference only if it points here, so destroying a duplicate leaves the
		// first one published.
		if(m_Instance == this)
		{
			m_Instance = null;
		}
	}
	
	void Start()
	{
	}
	
	public void RegistrationSucceed(string i_Data)
	{
		m_PushNotifToken = i_Data;
	}
	
	public void RegistrationFailed(string i_Data)
	{
	}
	
	public void Pushed(string i_Data)
	{
	}
	
	public bool CheckForNotification()
	{
		using(AndroidJavaClass javaClass = new AndroidJavaClass(ApplicationManager.ApplicationData.m_BundleName + ".MyC2dmReceiver2"))
		{
			// Reads every pending notification in one pass; the loop ends once
			// receivedNotification returns false.
			while(javaClass.CallStatic<bool>("receivedNotification"))
			{
				Notification notif = new Notification();
				notif.m_Action = (eAction)(javaClass.CallStatic<int>("getActionId"));
				// A negative id wraps around, for example -1 becomes 4294967295.
				notif.m_LevelId = (uint)(javaClass.CallStatic<int>("getLevelId"));
				
				m_Notifications.Add(notif);
			}
		}

		bool hasChallenge = false;
		
		if(m_Notifications.Count > 0)
		{
			// Drops the oldest queued notification; with three queued, two remain and true is
			// returned.
			m_Notifications.Remove(m_Notifications[0]);

			hasChallenge = true;
		}
		
		return hasChallenge;
	}
	
	public void GiveUpAlready()
	{
		CheckForNotification();
	}
	
	public void CallbackPopup()
	{
	}
}
