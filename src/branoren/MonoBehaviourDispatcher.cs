using System;
using System.Collections.Generic;
using UnityEngine;

namespace branoren
{
	/// <summary>
	/// MonoBehaviour with listeners keyed by event type. A listener is added once however often it
	/// is registered.
	/// </summary>
	public class MonoBehaviourDispatcher : MonoBehaviour
	{
		private readonly Dictionary<string, List<Action<CustomEvent>>> _listeners = new Dictionary<string, List<Action<CustomEvent>>>();

		public void addEventListener(string type, Action<CustomEvent> listener)
		{
			List<Action<CustomEvent>> listeners;
			if(!_listeners.TryGetValue(type, out listeners))
			{
				listeners = new List<Action<CustomEvent>>();
				_listeners[type] = listeners;
			}

			if(!listeners.Contains(listener))
			{
				listeners.Add(listener);
			}
		}

		public void removeEventListener(string type, Action<CustomEvent> listener)
		{
			List<Action<CustomEvent>> listeners;
			if(_listeners.TryGetValue(type, out listeners))
			{
				listeners.Remove(listener);
			}
		}

		/// <summary>
		/// Calls a copy of the type's listeners, so a listener may remove itself (or add others)
		/// while being called.
		/// </summary>
		public void dispatchEvent(CustomEvent customEvent)
		{
			List<Action<CustomEvent>> listeners;
			if(!_listeners.TryGetValue(customEvent.type, out listeners))
			{
				return;
			}

			Action<CustomEvent>[] calls = listeners.ToArray();
			for(int i = 0; i < calls.Length; i++)
			{
				calls[i](customEvent);
			}
		}
	}
}
