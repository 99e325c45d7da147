// Stand-in for Unity's UnityEngine.Random (the engine can't be had here).
namespace UnityEngine
{
	public static class Random
	{
		private static readonly System.Random generator = new System.Random();

		// Minimum inclusive, maximum exclusive (min itself when max <= min), as in Unity.
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (maxExclusive <= minInclusive)
			{
				return minInclusive;
			}
			return generator.Next(minInclusive, maxExclusive);
		}

		// Both ends inclusive.
		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
		}
	}
}
