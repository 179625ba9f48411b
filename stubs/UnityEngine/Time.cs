// Stand-in for the Unity engine (the engine is not rebuilt): frame time and random numbers.
namespace UnityEngine
{
	// Advances by Host.FrameStep a frame.
	public static class Time
	{
		internal static float s_Time;
		internal static float s_RealTime;

		public static float timeScale { get; set; } = 1f;

		// Scaled time since the start.
		public static float time
		{
			get { return s_Time; }
		}

		public static float deltaTime
		{
			get { return Host.FrameStep * timeScale; }
		}

		public static float unscaledDeltaTime
		{
			get { return Host.FrameStep; }
		}

		public static float realtimeSinceStartup
		{
			get { return s_RealTime; }
		}
	}

	public static class Random
	{
		private static int s_Seed;
		private static System.Random s_Random = new System.Random(0);

		// Setting it restarts the sequence.
		public static int seed
		{
			get { return s_Seed; }
			set
			{
				s_Seed = value;
				s_Random = new System.Random(value);
			}
		}

		// max excluded.
		public static int Range(int i_Min, int i_Max)
		{
			return s_Random.Next(i_Min, i_Max);
		}

		public static float Range(float i_Min, float i_Max)
		{
			return i_Min + (float)s_Random.NextDouble() * (i_Max - i_Min);
		}
	}
}
