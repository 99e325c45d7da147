// Stand-in for Unity's UnityEngine.Collider2D: no physics runs here (the engine can't be had here).
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
	}
}
