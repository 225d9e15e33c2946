// Stand-in for the Unity engine (UnityEngine.Events): UnityEventBase, a list of listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized]
		internal readonly List<Delegate> listeners = new List<Delegate>();

		internal void Add(Delegate call)
		{
			if (call != null)
				listeners.Add(call);
		}

		internal void Remove(Delegate call)
		{
			int i = listeners.LastIndexOf(call);
			if (i >= 0)
				listeners.RemoveAt(i);
		}

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}

		// A snapshot, so that listeners may add or remove listeners.
		internal Delegate[] Snapshot()
		{
			return listeners.ToArray();
		}
	}
}
