// Stand-in for the Unity engine (the engine is not rebuilt): the Java bridge; no Java plugin is installed, so calls are logged, recorded and answer defaults (an object answer records the calls made on it).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		// Every call made, as "Class.method".
		public static readonly List<string> s_Calls = new List<string>();

		protected string m_ClassName;

		public void Call(string i_MethodName, params object[] i_Args)
		{
			Record(i_MethodName);
		}

		// default: null, false or 0; an object answer is another recording object of the same class.
		public ReturnType Call<ReturnType>(string i_MethodName, params object[] i_Args)
		{
			Record(i_MethodName);
			return Answer<ReturnType>();
		}

		public ReturnType CallStatic<ReturnType>(string i_MethodName, params object[] i_Args)
		{
			Record(i_MethodName);
			return Answer<ReturnType>();
		}

		public void Dispose()
		{
		}

		ReturnType Answer<ReturnType>()
		{
			return typeof(ReturnType) == typeof(AndroidJavaObject) ? (ReturnType)(object)new AndroidJavaObject { m_ClassName = m_ClassName } : default(ReturnType);
		}

		void Record(string i_MethodName)
		{
			s_Calls.Add(m_ClassName + "." + i_MethodName);
			Debug.Log("[java] " + m_ClassName + "." + i_MethodName + " (no plugin)");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string i_ClassName)
		{
			m_ClassName = i_ClassName;
		}
	}
}
