// Stand-in for Unity's UnityEngine.KeyCode (the engine can't be had here).
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
	}
}
