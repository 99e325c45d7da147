// Stand-in for the socket.io plug-in's SocketIO.SocketIOEvent (the plug-in can't be had here).

namespace SocketIO
{
	public class SocketIOEvent
	{
		public string name { get; set; }

		public JSONObject data { get; set; }

		public SocketIOEvent(string name, JSONObject data = null)
		{
			this.name = name;
			this.data = data;
		}

		public override string ToString()
		{
			return string.Format("[SocketIOEvent: name={0}, data={1}]", name, data);
		}
	}
}
