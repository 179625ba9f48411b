// Stand-in for the Unity engine (the engine is not rebuilt): the hierarchy and placement of an object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// World position follows the parent chain; rotations and scales are not composed.
	public class Transform : Component
	{
		private Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation;
		internal Vector3 m_LocalScale = Vector3.one;

		#region Hierarchy
		// Keeps the world position; activation follows the new parent.
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				bool l_Was = gameObject.IsRunning;
				Vector3 l_World = position;
				SetParent(value);
				position = l_World;
				if (l_Was != gameObject.IsRunning)
					Host.Propagate(gameObject, !l_Was);
			}
		}

		// Links only.
		internal void SetParent(Transform i_Parent)
		{
			if (m_Parent != null)
				m_Parent.m_Children.Remove(this);
			else
				Host.s_Roots.Remove(gameObject);
			m_Parent = i_Parent;
			if (i_Parent != null)
				i_Parent.m_Children.Add(this);
			else if (!gameObject.m_Template)
				Host.s_Roots.Add(gameObject);
		}

		public int childCount
		{
			get { return m_Children.Count; }
		}

		public Transform GetChild(int i_Index)
		{
			return m_Children[i_Index];
		}

		// By "a/b/c" path of child names; null when absent.
		public Transform Find(string i_Path)
		{
			Transform l_Current = this;
			foreach (string l_Name in i_Path.Split('/'))
			{
				l_Current = l_Current.m_Children.Find(i_Child => i_Child.name == l_Name);
				if (l_Current == null)
					return null;
			}
			return l_Current;
		}

		public Transform FindChild(string i_Path)
		{
			return Find(i_Path);
		}
		#endregion

		#region Placement
		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
			set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Quaternion rotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		// The z axis turned by pitch (x) then yaw (y).
		public Vector3 forward
		{
			get
			{
				Vector3 l_Euler = rotation.eulerAngles * (float)(Math.PI / 180);
				return new Vector3((float)(Math.Sin(l_Euler.y) * Math.Cos(l_Euler.x)), (float)-Math.Sin(l_Euler.x), (float)(Math.Cos(l_Euler.y) * Math.Cos(l_Euler.x)));
			}
		}

		public void Rotate(Vector3 i_EulerAngles)
		{
			m_LocalRotation = Quaternion.Euler(m_LocalRotation.eulerAngles + i_EulerAngles);
		}

		public void Translate(Vector3 i_Translation)
		{
			position = position + i_Translation;
		}
		#endregion
	}
}
