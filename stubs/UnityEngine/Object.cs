// Stand-in for the Unity engine (the engine is not rebuilt): the base of engine objects, destroy and copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Equals stays by reference, as the scene lists need.
#pragma warning disable CS0660, CS0661
	public class Object
	{
		private string m_Name;
		internal bool m_Destroyed;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		#region Fake null
		// A destroyed object compares equal to null, as in Unity.
		static bool IsNull(Object i_Object)
		{
			return ReferenceEquals(i_Object, null) || i_Object.m_Destroyed;
		}

		public static bool operator ==(Object i_X, Object i_Y)
		{
			return IsNull(i_X) ? IsNull(i_Y) : !IsNull(i_Y) && ReferenceEquals(i_X, i_Y);
		}

		public static bool operator !=(Object i_X, Object i_Y)
		{
			return !(i_X == i_Y);
		}

		public static implicit operator bool(Object i_Exists)
		{
			return !IsNull(i_Exists);
		}
		#endregion

		#region Destroy
		// Takes effect at the end of the frame.
		public static void Destroy(Object i_Object)
		{
			if (!IsNull(i_Object))
				Host.s_PendingDestroy.Add(i_Object);
		}

		public static void DestroyObject(Object i_Object)
		{
			Destroy(i_Object);
		}

		public static void DontDestroyOnLoad(Object i_Target)
		{
			Transform l_Transform = i_Target is GameObject ? ((GameObject)i_Target).transform : ((Component)i_Target).transform;
			while (l_Transform.parent != null)
				l_Transform = l_Transform.parent;
			l_Transform.gameObject.m_Kept = true;
		}
		#endregion

		#region Find and copy
		// Live objects and components of that type on active objects.
		public static Object[] FindObjectsOfType(Type i_Type)
		{
			var l_Found = new List<Object>();
			foreach (GameObject l_Object in Host.RunningObjects())
			{
				if (i_Type.IsInstanceOfType(l_Object))
					l_Found.Add(l_Object);
				foreach (Component l_Component in l_Object.m_Components)
					if (i_Type.IsInstanceOfType(l_Component))
						l_Found.Add(l_Component);
			}
			// Typed array, so `as GameObject[]` works as in Unity.
			Array l_Result = Array.CreateInstance(i_Type, l_Found.Count);
			((ICollection)l_Found).CopyTo(l_Result, 0);
			return (Object[])l_Result;
		}

		public static Object Instantiate(Object i_Original)
		{
			Component l_Component = i_Original as Component;
			GameObject l_Object = l_Component != null ? l_Component.gameObject : i_Original as GameObject;
			if (l_Object == null)
			{
				Object l_Copy = (Object)i_Original.MemberwiseClone();
				l_Copy.name = i_Original.name + "(Clone)";
				return l_Copy;
			}
			return Instantiate(i_Original, l_Object.transform.position, l_Object.transform.rotation);
		}

		// Deep copy of the whole object (or of a component's object): references inside the copied
		// hierarchy point at the copies. Awake/OnEnable run on the copy once it is in the scene.
		public static Object Instantiate(Object i_Original, Vector3 i_Position, Quaternion i_Rotation)
		{
			GameObject l_Source = i_Original as GameObject ?? ((Component)i_Original).gameObject;
			var l_Map = new Dictionary<Object, Object>();
			GameObject l_Root = CopyObject(l_Source, null, l_Map);
			foreach (KeyValuePair<Object, Object> l_Pair in l_Map)
				if (l_Pair.Key is Component && !(l_Pair.Key is Transform))
					CopyFields(l_Pair.Key, l_Pair.Value, l_Map);
			l_Root.name = l_Source.name + "(Clone)";
			l_Root.transform.m_LocalPosition = i_Position;
			l_Root.transform.m_LocalRotation = i_Rotation;
			Host.Enter(l_Root);
			return l_Map[i_Original];
		}

		static GameObject CopyObject(GameObject i_Source, Transform i_Parent, Dictionary<Object, Object> i_Map)
		{
			GameObject l_Copy = new GameObject(i_Source.name, true);
			l_Copy.m_ActiveSelf = i_Source.m_ActiveSelf;
			l_Copy.layer = i_Source.layer;
			Transform l_Transform = l_Copy.transform;
			l_Transform.SetParent(i_Parent);
			l_Transform.m_LocalPosition = i_Source.transform.m_LocalPosition;
			l_Transform.m_LocalRotation = i_Source.transform.m_LocalRotation;
			l_Transform.m_LocalScale = i_Source.transform.m_LocalScale;
			i_Map[i_Source] = l_Copy;
			i_Map[i_Source.transform] = l_Transform;
			foreach (Component l_Component in i_Source.m_Components)
			{
				if (l_Component is Transform)
					continue;
				var l_New = (Component)Activator.CreateInstance(l_Component.GetType(), true);
				l_New.m_GameObject = l_Copy;
				l_Copy.m_Components.Add(l_New);
				i_Map[l_Component] = l_New;
			}
			foreach (Transform l_Child in i_Source.transform.m_Children)
				CopyObject(l_Child.gameObject, l_Transform, i_Map);
			return l_Copy;
		}

		// Every field below Component (public and private, as prefab views may set either).
		static void CopyFields(object i_Source, object i_Target, Dictionary<Object, Object> i_Map)
		{
			for (Type l_Type = i_Source.GetType(); l_Type != typeof(Component); l_Type = l_Type.BaseType)
				foreach (FieldInfo l_Field in l_Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					l_Field.SetValue(i_Target, CopyValue(l_Field.GetValue(i_Source), i_Map));
		}

		// Arrays and lists are copied so a copy never shares them with its original.
		static object CopyValue(object i_Value, Dictionary<Object, Object> i_Map)
		{
			Object l_Object = i_Value as Object;
			if (!ReferenceEquals(l_Object, null))
				return i_Map.TryGetValue(l_Object, out Object l_Copy) ? l_Copy : l_Object;
			if (i_Value is Array l_Array)
			{
				Array l_New = Array.CreateInstance(l_Array.GetType().GetElementType(), l_Array.Length);
				for (int l_Index = 0; l_Index < l_Array.Length; l_Index++)
					l_New.SetValue(CopyValue(l_Array.GetValue(l_Index), i_Map), l_Index);
				return l_New;
			}
			if (i_Value is IList l_List && i_Value.GetType().IsGenericType)
			{
				var l_New = (IList)Activator.CreateInstance(i_Value.GetType());
				foreach (object l_Item in l_List)
					l_New.Add(CopyValue(l_Item, i_Map));
				return l_New;
			}
			return i_Value;
		}
		#endregion
	}
}
