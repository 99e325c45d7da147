// Stand-in for Unity's UnityEngine.TextureFormat (the engine can't be had here).
namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4,
	}
}
