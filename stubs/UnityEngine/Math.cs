// Stand-in for the Unity engine (the engine is not rebuilt): vectors, rotations, colours and math helpers.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float i_X, float i_Y)
		{
			x = i_X;
			y = i_Y;
		}

		public static Vector2 zero
		{
			get { return new Vector2(0f, 0f); }
		}

		public Vector2 normalized
		{
			get
			{
				// A zero vector comes back only for a length of exactly 0; Unity already returns
				// zero below a small epsilon, so tiny vectors normalize here but not in Unity.
				float l_Length = (float)Math.Sqrt(SqrMagnitude(this));
				return l_Length > 0f ? new Vector2(x / l_Length, y / l_Length) : zero;
			}
		}

		public static float Dot(Vector2 i_Lhs, Vector2 i_Rhs)
		{
			return i_Lhs.x * i_Rhs.x + i_Lhs.y * i_Rhs.y;
		}

		public static float SqrMagnitude(Vector2 i_A)
		{
			return Dot(i_A, i_A);
		}

		public static Vector2 operator +(Vector2 i_A, Vector2 i_B)
		{
			return new Vector2(i_A.x + i_B.x, i_A.y + i_B.y);
		}

		public static Vector2 operator -(Vector2 i_A, Vector2 i_B)
		{
			return new Vector2(i_A.x - i_B.x, i_A.y - i_B.y);
		}

		public static Vector2 operator *(float i_D, Vector2 i_A)
		{
			return new Vector2(i_D * i_A.x, i_D * i_A.y);
		}

		public static implicit operator Vector2(Vector3 i_V)
		{
			return new Vector2(i_V.x, i_V.y);
		}

		public static implicit operator Vector3(Vector2 i_V)
		{
			return new Vector3(i_V.x, i_V.y, 0f);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float i_X, float i_Y, float i_Z)
		{
			x = i_X;
			y = i_Y;
			z = i_Z;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

		public static float Distance(Vector3 i_A, Vector3 i_B)
		{
			Vector3 l_D = i_A - i_B;
			return (float)Math.Sqrt(Dot(l_D, l_D));
		}

		public static float Dot(Vector3 i_Lhs, Vector3 i_Rhs)
		{
			return i_Lhs.x * i_Rhs.x + i_Lhs.y * i_Rhs.y + i_Lhs.z * i_Rhs.z;
		}

		public static Vector3 operator +(Vector3 i_A, Vector3 i_B)
		{
			return new Vector3(i_A.x + i_B.x, i_A.y + i_B.y, i_A.z + i_B.z);
		}

		public static Vector3 operator -(Vector3 i_A, Vector3 i_B)
		{
			return new Vector3(i_A.x - i_B.x, i_A.y - i_B.y, i_A.z - i_B.z);
		}

		public static Vector3 operator *(Vector3 i_A, float i_D)
		{
			return new Vector3(i_A.x * i_D, i_A.y * i_D, i_A.z * i_D);
		}

		public static Vector3 operator /(Vector3 i_A, float i_D)
		{
			return new Vector3(i_A.x / i_D, i_A.y / i_D, i_A.z / i_D);
		}
	}

	// Holds Euler angles (degrees); the default value is the identity.
	public struct Quaternion
	{
		private Vector3 m_Euler;

		public static Quaternion identity
		{
			get { return new Quaternion(); }
		}

		public Vector3 eulerAngles
		{
			// The angles come back exactly as set, so -90 stays -90; Unity rebuilds them from the
			// rotation in the range 0 to 360 and would give 270.
			get { return m_Euler; }
			set { m_Euler = value; }
		}

		public static Quaternion Euler(Vector3 i_Euler)
		{
			return new Quaternion { m_Euler = i_Euler };
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float i_R, float i_G, float i_B, float i_A)
		{
			r = i_R;
			g = i_G;
			b = i_B;
			a = i_A;
		}

		public static Color red
		{
			get { return new Color(1f, 0f, 0f, 1f); }
		}
	}

	// Only the element type of Mesh.colors32.
	public struct Color32
	{
	}

	public struct Mathf
	{
		public const float Infinity = float.PositiveInfinity;

		public static int Abs(int i_Value)
		{
			return Math.Abs(i_Value);
		}

		public static float Min(float i_A, float i_B)
		{
			return i_A < i_B ? i_A : i_B;
		}

		public static float Max(float i_A, float i_B)
		{
			return i_A > i_B ? i_A : i_B;
		}

		public static float Clamp(float i_Value, float i_Min, float i_Max)
		{
			return i_Value < i_Min ? i_Min : i_Value > i_Max ? i_Max : i_Value;
		}

		// t is clamped to [0, 1].
		public static float Lerp(float i_A, float i_B, float i_T)
		{
			return i_A + (i_B - i_A) * Clamp(i_T, 0f, 1f);
		}

		// Halves round to even, as Unity's does.
		public static int RoundToInt(float i_F)
		{
			return (int)Math.Round(i_F);
		}
	}
}
