// Stand-in for Unity's UnityEngine.Time (the engine can't be had here). Time is virtual: each frame of the stand-in's
// player loop is a fixed step of 1/30 s, so waits need no real sleeping.
namespace UnityEngine
{
	public static class Time
	{
		internal const double Step = 1.0 / 30.0;

		internal static double s_Time;
		internal static int s_FrameCount;

		public static float time { get { return (float)s_Time; } }

		public static float deltaTime { get { return (float)Step; } }

		public static float fixedDeltaTime { get { return (float)Step; } }

		public static int frameCount { get { return s_FrameCount; } }

		internal static void Advance()
		{
			s_FrameCount++;
			s_Time += Step;
		}

		internal static void Reset()
		{
			s_Time = 0;
			s_FrameCount = 0;
		}
	}
}
