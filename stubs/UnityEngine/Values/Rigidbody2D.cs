// Stand-in for Unity's UnityEngine.Rigidbody2D: the rotation is kept, no physics runs (the engine can't be had here).
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public float rotation;

		public void MoveRotation(float angle)
		{
			rotation = angle;
		}
	}
}
