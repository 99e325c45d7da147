// Stand-in for Unity's UnityEngine.Font: a named placeholder (the engine can't be had here).
namespace UnityEngine
{
	public class Font : Object
	{
	}
}
