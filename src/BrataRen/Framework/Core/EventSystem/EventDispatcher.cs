using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.Framework.Core.EventSystem
{
	public delegate void EventListener(string i_eventType, Dictionary<string, object> i_eventPayload);

	/// <summary>
	/// App-wide events by name; listeners get the event name and the dispatched payload.
	/// </summary>
	public static class EventDispatcher
	{
		private static readonly Dictionary<string, List<EventListener>> s_listeners = new Dictionary<string, List<EventListener>>();

		public static void AddEventListener(string i_eventType, EventListener i_listener)
		{
			List<EventListener> listeners;
			if (!s_listeners.TryGetValue(i_eventType, out listeners))
			{
				listeners = new List<EventListener>();
				s_listeners[i_eventType] = listeners;
			}
			listeners.Add(i_listener);
		}

		public static void RemoveEventListener(string i_eventType, EventListener i_listener)
		{
			List<EventListener> listeners;
			if (s_listeners.TryGetValue(i_eventType, out listeners))
			{
				listeners.Remove(i_listener);
			}
		}

		/// <summary>
		/// Calls the listeners registered when the dispatch starts, so one may remove itself.
		/// </summary>
		public static void DispatchEvent(string i_eventType, Dictionary<string, object> i_payload = null)
		{
			List<EventListener> listeners;
			int count = s_listeners.TryGetValue(i_eventType, out listeners) ? listeners.Count : 0;
			Debug.Log("[EventDispatcher] " + i_eventType + " -> " + count + " listener(s)");
			if (count == 0)
			{
				return;
			}
			foreach (EventListener listener in listeners.ToArray())
			{
				listener(i_eventType, i_payload);
			}
		}
	}
}
