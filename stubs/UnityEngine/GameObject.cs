// Stand-in for the Unity engine (the engine is not rebuilt): an object of the scene holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		private readonly Transform m_Transform;
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		// A prefab object (or a copy being built): never in the scene, receives no messages.
		internal bool m_Template;
		internal bool m_Kept;

		public GameObject() : this("New Game Object")
		{
		}

		// Live in the scene at once.
		public GameObject(string i_Name) : this(i_Name, false)
		{
			Host.s_Roots.Add(this);
		}

		internal GameObject(string i_Name, bool i_Template)
		{
			name = i_Name;
			m_Template = i_Template;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public int layer { get; set; }

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get { return m_ActiveSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool IsRunning
		{
			get { return !m_Template && !m_Destroyed && activeInHierarchy; }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public void SetActive(bool i_Value)
		{
			if (i_Value == m_ActiveSelf)
				return;
			bool l_Was = IsRunning;
			m_ActiveSelf = i_Value;
			if (l_Was != IsRunning)
				Host.Propagate(this, !l_Was);
		}

		#region Components
		// On a live active object, Awake then OnEnable run at once.
		public Component AddComponent(Type i_Type)
		{
			var l_Component = (Component)Activator.CreateInstance(i_Type, true);
			l_Component.m_GameObject = this;
			m_Components.Add(l_Component);
			if (IsRunning)
				Host.SetLive(l_Component, true);
			return l_Component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type i_Type)
		{
			foreach (Component l_Component in m_Components)
				if (i_Type.IsInstanceOfType(l_Component))
					return l_Component;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component l_Component in m_Components)
				if (l_Component is T)
					return (T)(object)l_Component;
			return default(T);
		}

		// This object and its children, active ones only (Unity's default).
		public T[] GetComponentsInChildren<T>()
		{
			var l_Found = new List<T>();
			Collect(l_Found);
			return l_Found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] l_Found = GetComponentsInChildren<T>();
			return l_Found.Length > 0 ? l_Found[0] : default(T);
		}

		void Collect<T>(List<T> i_Found)
		{
			if (!activeInHierarchy)
				return;
			foreach (Component l_Component in m_Components)
				if (l_Component is T)
					i_Found.Add((T)(object)l_Component);
			foreach (Transform l_Child in m_Transform.m_Children)
				l_Child.gameObject.Collect(i_Found);
		}
		#endregion
	}
}
