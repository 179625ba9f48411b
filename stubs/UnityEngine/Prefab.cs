// Stand-in for the Unity engine (the engine is not rebuilt): prefab views read from Resources.
//
// A prefab view is a text file Resources/<category>/<name>.prefab, one statement a line; `#` starts
// a comment line, blank lines are skipped, leading whitespace is ignored. The root object is named
// after the file and is current at the start.
//   + TypeName          add a component of that type (global or UnityEngine namespace) to the current object
//   / a/b/c             make (or reuse) the object at that path under the root and make it current
//   /                   the root is current again
//   field = value       set a field (or settable property) of the last added component, public or
//                       private, base classes included; `go.name = value` sets a property of the
//                       current object instead (`go.active = false` deactivates it). Values:
//     string            the rest of the line
//     int, float, bool, enum member name; Vector3 as `x,y,z`
//     &a/b              the object at that path under the root (`&` alone: the root), or its
//                       component of the field's type when the field is a component (set after the
//                       whole file is read, so it may point at objects made further down)
//     new               a blank placeholder: a child object named after the field (carrying a new
//                       component of the field's type for a component field), or a new instance of
//                       any other class (Mesh, Material, AnimationClip, ...)
//     prefab Cat/Name   another prefab (its root's component of the field's type for a component field)
//   Arrays and List<T>: `new N` (N placeholders, children named field0..fieldN-1),
//   `prefab A/B prefab C/D`, or values separated by `;` (`1;2;3`, `Fire;Ice`, `&a;&b`).
// All objects of a prefab are inactive templates: never in the scene, they receive no messages.
// Instantiate copies them with their fields; Awake runs on the copy.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	internal static class Prefab
	{
		internal static readonly Dictionary<string, GameObject> s_Cache = new Dictionary<string, GameObject>();

		internal static GameObject Load(string i_File)
		{
			GameObject l_Root = new GameObject(Path.GetFileNameWithoutExtension(i_File), true);
			GameObject l_Current = l_Root;
			Component l_Last = null;
			// `&` references are set once the whole hierarchy is made.
			var l_References = new List<Action>();
			string[] l_Lines = File.ReadAllLines(i_File);
			for (int l_Index = 0; l_Index < l_Lines.Length; l_Index++)
			{
				string l_Line = l_Lines[l_Index].Trim();
				if (l_Line.Length == 0 || l_Line[0] == '#')
					continue;
				string l_Where = i_File + ":" + (l_Index + 1) + ": " + l_Line;
				if (l_Line[0] == '+')
				{
					GameObject l_Object = l_Current;
					Run(l_Where, () => l_Last = l_Object.AddComponent(FindType(l_Line.Substring(1).Trim())));
				}
				else if (l_Line[0] == '/')
					l_Current = l_Line.Length == 1 ? l_Root : MakePath(l_Root, l_Line.Substring(1).Trim());
				else
				{
					int l_Equal = l_Line.IndexOf('=');
					string l_Name = l_Line.Substring(0, l_Equal).Trim();
					string l_Value = l_Line.Substring(l_Equal + 1).Trim();
					if (l_Name == "go.active")
					{
						l_Current.SetActive(bool.Parse(l_Value));
						continue;
					}
					object l_Target = l_Name.StartsWith("go.") ? l_Current : l_Last;
					GameObject l_Object = l_Current;
					Action l_Set = () => Set(l_Target, l_Name.StartsWith("go.") ? l_Name.Substring(3) : l_Name, l_Value, l_Root, l_Object);
					if (l_Value.StartsWith("&"))
						l_References.Add(() => Run(l_Where, l_Set));
					else
						Run(l_Where, l_Set);
				}
			}
			foreach (Action l_Reference in l_References)
				l_Reference();
			return l_Root;
		}

		static void Run(string i_Where, Action i_Action)
		{
			try
			{
				i_Action();
			}
			catch (Exception l_Exception) when (!(l_Exception is InvalidDataException))
			{
				throw new InvalidDataException(i_Where, l_Exception);
			}
		}

		internal static Type FindType(string i_Name)
		{
			foreach (Assembly l_Assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type l_Type = l_Assembly.GetType(i_Name) ?? l_Assembly.GetType("UnityEngine." + i_Name);
				if (l_Type != null)
					return l_Type;
			}
			throw new TypeLoadException(i_Name);
		}

		static GameObject MakePath(GameObject i_Root, string i_Path)
		{
			Transform l_Current = i_Root.transform;
			foreach (string l_Name in i_Path.Split('/'))
			{
				Transform l_Child = l_Current.Find(l_Name);
				if (l_Child == null)
				{
					l_Child = new GameObject(l_Name, true).transform;
					l_Child.SetParent(l_Current);
				}
				l_Current = l_Child;
			}
			return l_Current.gameObject;
		}

		static void Set(object i_Target, string i_Name, string i_Value, GameObject i_Root, GameObject i_Current)
		{
			const BindingFlags l_Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type l_Type = i_Target.GetType(); l_Type != null; l_Type = l_Type.BaseType)
			{
				FieldInfo l_Field = l_Type.GetField(i_Name, l_Flags);
				if (l_Field != null)
				{
					l_Field.SetValue(i_Target, Parse(l_Field.FieldType, i_Value, i_Name, i_Root, i_Current));
					return;
				}
				PropertyInfo l_Property = l_Type.GetProperty(i_Name, l_Flags);
				if (l_Property != null && l_Property.CanWrite)
				{
					l_Property.SetValue(i_Target, Parse(l_Property.PropertyType, i_Value, i_Name, i_Root, i_Current));
					return;
				}
			}
			throw new MissingMemberException(i_Target.GetType().Name, i_Name);
		}

		static object Parse(Type i_Type, string i_Value, string i_Name, GameObject i_Root, GameObject i_Current)
		{
			Type l_Element = i_Type.IsArray ? i_Type.GetElementType()
				: i_Type.IsGenericType && i_Type.GetGenericTypeDefinition() == typeof(List<>) ? i_Type.GetGenericArguments()[0] : null;
			if (l_Element != null)
			{
				var l_Items = new List<object>();
				if (i_Value.StartsWith("new "))
				{
					int l_Count = int.Parse(i_Value.Substring(4));
					for (int l_Index = 0; l_Index < l_Count; l_Index++)
						l_Items.Add(Placeholder(l_Element, i_Name + l_Index, i_Current));
				}
				else if (i_Value.StartsWith("prefab "))
				{
					foreach (string l_Path in i_Value.Split(' ', StringSplitOptions.RemoveEmptyEntries))
						if (l_Path != "prefab")
							l_Items.Add(Parse(l_Element, "prefab " + l_Path, i_Name, i_Root, i_Current));
				}
				else if (i_Value.Length > 0)
				{
					foreach (string l_Part in i_Value.Split(';'))
						l_Items.Add(Parse(l_Element, l_Part.Trim(), i_Name, i_Root, i_Current));
				}
				Array l_Array = Array.CreateInstance(l_Element, l_Items.Count);
				for (int l_Index = 0; l_Index < l_Items.Count; l_Index++)
					l_Array.SetValue(l_Items[l_Index], l_Index);
				return i_Type.IsArray ? l_Array : Activator.CreateInstance(i_Type, l_Array);
			}
			if (i_Type == typeof(string))
				return i_Value;
			bool l_IsComponent = typeof(Component).IsAssignableFrom(i_Type);
			if (i_Value.StartsWith("&"))
			{
				GameObject l_Object = i_Value.Length == 1 ? i_Root : i_Root.transform.Find(i_Value.Substring(1)).gameObject;
				return l_IsComponent ? l_Object.GetComponent(i_Type) : l_Object;
			}
			if (i_Value.StartsWith("prefab "))
			{
				GameObject l_Prefab = (GameObject)Resources.Load(i_Value.Substring(7).Trim(), typeof(GameObject));
				return l_IsComponent ? l_Prefab.GetComponent(i_Type) : l_Prefab;
			}
			if (i_Value == "new")
				return Placeholder(i_Type, i_Name, i_Current);
			if (i_Type.IsEnum)
				return Enum.Parse(i_Type, i_Value);
			if (i_Type == typeof(Vector3))
			{
				string[] l_Parts = i_Value.Split(',');
				return new Vector3(float.Parse(l_Parts[0], CultureInfo.InvariantCulture), float.Parse(l_Parts[1], CultureInfo.InvariantCulture), float.Parse(l_Parts[2], CultureInfo.InvariantCulture));
			}
			return Convert.ChangeType(i_Value, i_Type, CultureInfo.InvariantCulture);
		}

		static object Placeholder(Type i_Type, string i_Name, GameObject i_Current)
		{
			if (i_Type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(i_Type))
				return Activator.CreateInstance(i_Type, true);
			GameObject l_Child = new GameObject(i_Name, true);
			l_Child.transform.SetParent(i_Current.transform);
			if (i_Type == typeof(GameObject))
				return l_Child;
			return l_Child.GetComponent(i_Type) ?? l_Child.AddComponent(i_Type);
		}
	}
}
