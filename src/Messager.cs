using System;
using System.Collections.Generic;

/// <summary>
/// Delivers touch gestures to the objects that subscribed to them.
/// </summary>
public static class Messager
{
	private static List<KeyValuePair<object, KeyValuePair<Messaging, Action<POINTER_INFO>>>> msSubscribers = new List<KeyValuePair<object, KeyValuePair<Messaging, Action<POINTER_INFO>>>>();

	public static void Subscribe(object subscriber, Messaging message, Action<POINTER_INFO> handler)
	{
		msSubscribers.Add(new KeyValuePair<object, KeyValuePair<Messaging, Action<POINTER_INFO>>>(subscriber, new KeyValuePair<Messaging, Action<POINTER_INFO>>(message, handler)));
	}

	public static void UnsubscribeAll(object subscriber)
	{
		msSubscribers.RemoveAll(s => s.Key == subscriber);
	}

	// A destroyed engine object gets no more messages.
	public static void Send(Messaging message, POINTER_INFO info)
	{
		msSubscribers.RemoveAll(s => s.Key is UnityEngine.Object && !(UnityEngine.Object)s.Key);
		foreach (var s in msSubscribers.ToArray())
			if (s.Value.Key == message)
				s.Value.Value(info);
	}
}
