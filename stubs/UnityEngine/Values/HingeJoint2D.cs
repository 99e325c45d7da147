// Stand-in for Unity's UnityEngine.HingeJoint2D: the limits are kept, no physics runs (the engine can't be had here).
namespace UnityEngine
{
	public class HingeJoint2D : Behaviour
	{
		public JointAngleLimits2D limits { get; set; }
	}
}
