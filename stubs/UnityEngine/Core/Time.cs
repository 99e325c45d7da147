// Stand-in for Unity's UnityEngine.Time (the engine can't be had here). Time is virtual: each frame of the stand-in's
// player loop is a fixed step of 1/30 s, so waits need no real sleeping.
namespace UnityEngine
{
	public static class Time
	{
		internal const double Step = 1.0 / 30.0;

		internal static double s_Time;
		internal static double s_UnscaledTime;
		internal static int s_FrameCount;
		private static float s_TimeScale = 1f;

		public static float time { get { return (float)s_Time; } }

		public static float deltaTime { get { return (float)(Step * s_TimeScale); } }

		public static float unscaledDeltaTime { get { return (float)Step; } }

		public static float fixedDeltaTime { get { return (float)Step; } }

		public static float realtimeSinceStartup { get { return (float)s_UnscaledTime; } }

		public static int frameCount { get { return s_FrameCount; } }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance()
		{
			s_FrameCount++;
			s_Time += Step * s_TimeScale;
			s_UnscaledTime += Step;
		}

		internal static void Reset()
		{
			s_Time = 0;
			s_UnscaledTime = 0;
			s_FrameCount = 0;
			s_TimeScale = 1f;
		}
	}
}
