// Stand-in for Unity's UnityEngine.JointAngleLimits2D (the engine can't be had here).
namespace UnityEngine
{
	public struct JointAngleLimits2D
	{
		public float min { get; set; }
		public float max { get; set; }
	}
}
