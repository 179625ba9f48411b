// Stand-in for the community Messenger event bus (outside code), written from its callers.
using System;
using System.Collections.Generic;

/// <summary>
/// Static bus keyed by event name: a broadcast reaches every listener added under that name with
/// the same callback type.
/// </summary>
public static class Messenger
{
	private static Dictionary<string, Delegate> s_Listeners = new Dictionary<string, Delegate>();

	public static void AddListener<T>(string i_EventType, Callback<T> i_Handler)
	{
		Delegate l_Current;
		s_Listeners.TryGetValue(i_EventType, out l_Current);
		s_Listeners[i_EventType] = Delegate.Combine(l_Current, i_Handler);
	}

	public static void RemoveListener<T>(string i_EventType, Callback<T> i_Handler)
	{
		Delegate l_Current;
		if (s_Listeners.TryGetValue(i_EventType, out l_Current))
		{
			s_Listeners[i_EventType] = Delegate.Remove(l_Current, i_Handler);
		}
	}

	public static void Broadcast(string i_EventType)
	{
		Delegate l_Current;
		s_Listeners.TryGetValue(i_EventType, out l_Current);
		Callback l_Callback = l_Current as Callback;
		if (l_Callback != null)
		{
			l_Callback();
		}
	}

	public static void Broadcast<T>(string i_EventType, T i_Arg)
	{
		Delegate l_Current;
		s_Listeners.TryGetValue(i_EventType, out l_Current);
		Callback<T> l_Callback = l_Current as Callback<T>;
		if (l_Callback != null)
		{
			l_Callback(i_Arg);
		}
	}
}
