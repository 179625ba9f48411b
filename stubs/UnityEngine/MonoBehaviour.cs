// Stand-in for the Unity engine (the engine is not rebuilt): components, behaviours and coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken;
		internal bool m_Started;
		// Enabled on a running object: OnEnable was sent, Start/Update may run.
		internal bool m_Live;

		public override string name
		{
			get { return m_GameObject.name; }
			set { m_GameObject.name = value; }
		}

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject.transform; }
		}

		public Renderer renderer
		{
			get { return m_GameObject.renderer; }
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return m_GameObject.GetComponentInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		// Sends OnEnable/OnDisable when the object is running.
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				m_Enabled = value;
				if (m_GameObject.IsRunning)
					Host.SetLive(this, true);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs up to the first yield at once.
		public void StartCoroutine(IEnumerator i_Routine)
		{
			StartRoutine(i_Routine, null);
		}

		public void StartCoroutine(string i_MethodName)
		{
			StartRoutine((IEnumerator)Host.Send(this, i_MethodName), i_MethodName);
		}

		public void StopCoroutine(string i_MethodName)
		{
			foreach (Routine l_Routine in Host.s_Routines)
				if (l_Routine.m_Owner == this && l_Routine.m_Name == i_MethodName)
					l_Routine.m_Done = true;
		}

		// Calls the method after i_Time seconds of scaled time.
		public void Invoke(string i_MethodName, float i_Time)
		{
			StartRoutine(InvokeLater(i_MethodName, i_Time), null);
		}

		IEnumerator InvokeLater(string i_MethodName, float i_Time)
		{
			yield return new WaitForSeconds(i_Time);
			Host.Send(this, i_MethodName);
		}

		void StartRoutine(IEnumerator i_Routine, string i_Name)
		{
			var l_Routine = new Routine { m_Owner = this, m_Name = i_Name };
			l_Routine.m_Stack.Push(i_Routine);
			Host.s_Routines.Add(l_Routine);
			l_Routine.Step();
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float i_Seconds)
		{
			m_Seconds = i_Seconds;
		}
	}

	// A running coroutine: a stack of nested enumerators and what the top one waits for.
	internal class Routine
	{
		internal MonoBehaviour m_Owner;
		internal string m_Name;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal float m_Until;
		internal int m_Frame;
		internal bool m_Done;

		// Resumes in a later frame than the yield, once its wait is over.
		internal bool Ready
		{
			get
			{
				if (m_Frame >= Host.s_Frame)
					return false;
				if (m_Wait is WaitForSeconds)
					return Time.time >= m_Until;
				if (m_Wait is AsyncOperation)
					return ((AsyncOperation)m_Wait).m_Done;
				return true;
			}
		}

		internal void Step()
		{
			while (!m_Done)
			{
				IEnumerator l_Top = m_Stack.Peek();
				if (!l_Top.MoveNext())
				{
					m_Stack.Pop();
					m_Done = m_Stack.Count == 0;
					continue;
				}
				m_Wait = l_Top.Current;
				if (m_Wait is IEnumerator)
				{
					m_Stack.Push((IEnumerator)m_Wait);
					continue;
				}
				if (m_Wait is WaitForSeconds)
					m_Until = Time.time + ((WaitForSeconds)m_Wait).m_Seconds;
				m_Frame = Host.s_Frame;
				return;
			}
		}
	}
}
