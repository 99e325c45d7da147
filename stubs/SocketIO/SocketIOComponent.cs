// Stand-in for the socket.io plug-in's SocketIO.SocketIOComponent: the game's socket server can't be had here, so the connection is in-process
// (emits are printed and kept in Emitted; server events are handed in by the host or a test through ServerEvent/Receive).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SocketIO
{
	public class SocketIOComponent : MonoBehaviour
	{
		public string url = "ws://127.0.0.1:4567/socket.io/?EIO=4&transport=websocket";

		// Every emit that went out: (socket url, event, json), for the host and tests to read.
		public static readonly List<(string Url, string Event, string Json)> Emitted = new List<(string Url, string Event, string Json)>();

		private static readonly List<SocketIOComponent> connectedSockets = new List<SocketIOComponent>();

		private readonly Dictionary<string, List<Action<SocketIOEvent>>> handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
		private readonly Queue<SocketIOEvent> eventQueue = new Queue<SocketIOEvent>();
		private bool connected;

		public bool IsConnected
		{
			get { return connected; }
		}

		public string GetSocketUrl()
		{
			return url;
		}

		// Hands a server event to every connected socket; its On handlers run on the next frame. json may be null (no data).
		public static void ServerEvent(string ev, string json)
		{
			connectedSockets.RemoveAll(socket => socket == null);
			foreach (SocketIOComponent socket in connectedSockets.ToArray())
			{
				socket.Receive(ev, json);
			}
		}

		// Hands a server event to this socket; its On handlers run on the next frame. json may be null (no data).
		public void Receive(string ev, string json)
		{
			eventQueue.Enqueue(new SocketIOEvent(ev, json == null ? null : new JSONObject(json)));
		}

		public void Connect()
		{
			connected = true;
			if (!connectedSockets.Contains(this))
			{
				connectedSockets.Add(this);
			}
			eventQueue.Enqueue(new SocketIOEvent("open"));
		}

		public void Close()
		{
			if (!connected)
			{
				return;
			}
			connected = false;
			connectedSockets.Remove(this);
			eventQueue.Enqueue(new SocketIOEvent("close"));
		}

		public void On(string ev, Action<SocketIOEvent> callback)
		{
			List<Action<SocketIOEvent>> list;
			if (!handlers.TryGetValue(ev, out list))
			{
				list = new List<Action<SocketIOEvent>>();
				handlers[ev] = list;
			}
			list.Add(callback);
		}

		public void Off(string ev, Action<SocketIOEvent> callback)
		{
			List<Action<SocketIOEvent>> list;
			if (!handlers.TryGetValue(ev, out list))
			{
				return;
			}
			list.Remove(callback);
			if (list.Count == 0)
			{
				handlers.Remove(ev);
			}
		}

		public void Emit(string ev, JSONObject data)
		{
			if (!connected)
			{
				return;
			}
			string json = data.ToString();
			Debug.Log("socket emit " + ev + " " + json);
			Emitted.Add((url, ev, json));
		}

		void Update()
		{
			int count = eventQueue.Count;
			for (int i = 0; i < count; i++)
			{
				SocketIOEvent ev = eventQueue.Dequeue();
				List<Action<SocketIOEvent>> list;
				if (!handlers.TryGetValue(ev.name, out list))
				{
					continue;
				}
				foreach (Action<SocketIOEvent> handler in list.ToArray())
				{
					try
					{
						handler(ev);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
			}
		}

		void OnDestroy()
		{
			connected = false;
			connectedSockets.Remove(this);
		}
	}
}
