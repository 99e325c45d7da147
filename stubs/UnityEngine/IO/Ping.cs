// Stand-in for Unity's UnityEngine.Ping: nothing is sent to the address the code names; it stands for a ping to this machine, answered at once (the engine can't be had here).
namespace UnityEngine
{
	public sealed class Ping
	{
		public Ping(string address)
		{
			ip = address;
		}

		public string ip { get; private set; }
		public bool isDone { get { return true; } }
		public int time { get { return 0; } }
	}
}
