// Stand-in for the Unity engine (the engine is not rebuilt): rendering, animation and light types that only hold values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		// The first enabled camera on an active object.
		public static Camera main
		{
			get
			{
				// Tags are not checked: Unity's Camera.main takes only a camera tagged MainCamera,
				// while here the first enabled camera found wins.
				foreach (Camera l_Camera in Object.FindObjectsOfType(typeof(Camera)))
					if (l_Camera.m_Live)
						return l_Camera;
				return null;
			}
		}

		// Nothing is projected: screen and world points are the same.
		public Vector3 ScreenToWorldPoint(Vector3 i_Position)
		{
			return i_Position;
		}

		public Vector3 WorldToScreenPoint(Vector3 i_Position)
		{
			return i_Position;
		}
	}

	public sealed class Animation : Behaviour
	{
		public AnimationClip clip { get; set; }
		public bool isPlaying { get; private set; }

		public bool Play()
		{
			isPlaying = true;
			return true;
		}

		public bool Play(string i_Animation)
		{
			// The name is ignored and true is always returned; Unity plays the clip of that name
			// and returns false when there is none.
			return Play();
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public sealed class AnimationClip : Object
	{
		public float length { get; }
	}

	public sealed class Animator : Behaviour
	{
		private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		public void SetFloat(string i_Name, float i_Value)
		{
			m_Floats[i_Name] = i_Value;
		}

		public float GetFloat(string i_Name)
		{
			m_Floats.TryGetValue(i_Name, out float l_Value);
			return l_Value;
		}
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; }
	}

	public sealed class TrailRenderer : Renderer
	{
		public float startWidth { get; set; }
		public float endWidth { get; set; }
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform lightProbeAnchor { get; set; }
	}

	public class ParticleEmitter : Component
	{
		public float minSize { get; set; }
		public float maxSize { get; set; }
		public float minEmission { get; set; }
		public float maxEmission { get; set; }
	}

	public class Texture : Object
	{
	}

	public sealed class Texture2D : Texture
	{
	}

	public class Material : Object
	{
		// Nothing is drawn.
		public void SetColor(string i_PropertyName, Color i_Color)
		{
		}
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public Color[] colors { get; set; }
		public Color32[] colors32 { get; set; }
		public Vector2[] uv { get; set; }
	}

	public sealed class LightProbes : Object
	{
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapFar { get; set; }
		public Texture2D lightmapNear { get; set; }
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; }
		public static LightProbes lightProbes { get; set; }
	}

	public struct LayerMask
	{
		private static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>();

		// A fixed index per name, from the first user layer (8) on.
		public static int NameToLayer(string i_LayerName)
		{
			// An unknown name gets the next free index, so the first name asked for gets 8 and the
			// next new one 9; Unity gives -1 for a layer that is not defined.
			if (!s_Layers.TryGetValue(i_LayerName, out int l_Layer))
				s_Layers[i_LayerName] = l_Layer = 8 + s_Layers.Count;
			return l_Layer;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string i_ItemName)
		{
		}
	}
}
