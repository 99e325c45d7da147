// Stand-in for Unity's UnityEngine.Handheld (no device here): a vibration is printed.
namespace UnityEngine
{
	public static class Handheld
	{
		public static void Vibrate()
		{
			Debug.Log("vibrate");
		}
	}
}
