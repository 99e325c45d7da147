// Stand-in for Unity's UnityEngine.Material: a named placeholder (the engine can't be had here).
namespace UnityEngine
{
	public class Material : Object
	{
	}
}
