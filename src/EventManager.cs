using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sends each dispatched event to the methods registered for its type, by name, as SendMessage does.
/// </summary>
public class EventManager
{
	private static List<(string type, GameObject listener, string methodName)> listeners = new List<(string, GameObject, string)>();

	public static void AddEventListener (string type, GameObject listener, string methodName) {
		listeners.Add((type, listener, methodName));
	}

	public static void DispatchEvent (CustomEvent evt) {
		foreach (var entry in listeners.ToArray()) {
			if (entry.type == evt.type) {
				entry.listener.SendMessage(entry.methodName, evt);
			}
		}
	}
}
