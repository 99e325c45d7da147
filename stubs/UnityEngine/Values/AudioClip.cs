// Stand-in for Unity's UnityEngine.AudioClip: a named placeholder, no sound (the engine can't be had here).
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
