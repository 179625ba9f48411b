using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that shows notifications one at a time: the head of the queue is on screen, and
/// Finish removes it and shows the next one.
/// </summary>
public class NotificationManager : MonoBehaviour
{
	/// <summary>
	/// What a notification shows, filled field by field by its sender.
	/// </summary>
	public class MessageDisplay
	{
		public ApplicationConfig.NOTIFICATION m_Type;
		public float m_Progression;
		public string m_Description;
		public string m_Reward;
		public float m_TopLimit;
		public float m_BottomLimit;
		public float m_Timer;
	}

	static NotificationManager m_Instance;
	public static NotificationManager Instance { get { return m_Instance; } }

	Queue<MessageDisplay> m_Queue = new Queue<MessageDisplay>();
	public Queue<MessageDisplay> Queue { get { return m_Queue; } }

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

	public void AddNotificationQueue(MessageDisplay i_Message)
	{
		m_Queue.Enqueue(i_Message);
		// Only the head is on screen; the others wait for Finish.
		if (m_Queue.Count == 1)
		{
			Show(i_Message);
		}
	}

	public void Finish(AbstractNotification i_Notification)
	{
		m_Queue.Dequeue();
		if (m_Queue.Count > 0)
		{
			Show(m_Queue.Peek());
		}
	}

	/// <summary>
	/// Puts a message on screen: loads the prefab Notifications/<m_Type>, makes a copy of it and
	/// hands it the message (still the head of the queue when the load calls back).
	/// </summary>
	void Show(MessageDisplay i_Message)
	{
		Data.Load("Notifications", i_Message.m_Type.ToString(), typeof(GameObject), OnNotificationLoaded);
	}

	void OnNotificationLoaded(string i_ID, Object i_Prefab)
	{
		(Instantiate(i_Prefab) as GameObject).GetComponent<AbstractNotification>().SetInfosNotification(m_Queue.Peek());
	}
}
