// Stand-in for Unity's UnityEngine.AndroidJavaClass: there is no Java VM off Android, so it fails as Unity does off Android (the engine can't be had here).
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
