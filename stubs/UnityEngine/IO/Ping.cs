// Stand-in for Unity's UnityEngine.Ping (the engine can't be had here): a real ICMP echo that measures the round trip.
// It goes to EngineHost.PingAddress (this machine by default), never to the address the code names.
using System.Threading.Tasks;
using System.Net.NetworkInformation;

namespace UnityEngine
{
	public sealed class Ping
	{
		private readonly Task<PingReply> reply;

		public Ping(string address)
		{
			reply = new System.Net.NetworkInformation.Ping().SendPingAsync(EngineHost.PingAddress, 6000);
		}

		public bool isDone { get { return reply.IsCompleted; } }

		// The round trip in milliseconds; -1 while it is not done or when no answer came.
		public int time
		{
			get { return reply.IsCompletedSuccessfully && reply.Result.Status == IPStatus.Success ? (int)reply.Result.RoundtripTime : -1; }
		}
	}
}
