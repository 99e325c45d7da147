// Stand-in for Unity's UnityEngine.Events.UnityEventBase: a list of listeners (the engine can't be had here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public abstract class UnityEventBase
	{
		protected readonly List<Delegate> listeners = new List<Delegate>();

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}

		// Used when a component is copied (Instantiate): the copy's event gets the same listeners.
		public void CopyListenersFrom(UnityEventBase other)
		{
			listeners.Clear();
			if (other != null)
			{
				listeners.AddRange(other.listeners);
			}
		}
	}
}
