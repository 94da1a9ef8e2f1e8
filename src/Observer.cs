/*
 * Keeps one list of named handlers, each a parameterless Action or an Action<ScreenOrientation>,
 * in registration order. Registering appends, so a handler added twice runs twice; removing drops
 * every entry with that name and an equal delegate; firing calls each entry whose name matches and
 * whose delegate type fits the overload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named events: handlers are registered and removed by name and owner, and fired by name.
/// </summary>
public static class Observer
{
	private static List<KeyValuePair<string, Delegate>> msHandlers = new List<KeyValuePair<string, Delegate>>();

	public static void RegisterEvent(string eventName, Action handler, object owner)
	{
		msHandlers.Add(new KeyValuePair<string, Delegate>(eventName, handler));
	}

	public static void RegisterEvent(string eventName, Action<ScreenOrientation> handler, object owner)
	{
		msHandlers.Add(new KeyValuePair<string, Delegate>(eventName, handler));
	}

	public static void RemoveEvent(string eventName, Action handler, object owner)
	{
		msHandlers.RemoveAll(h => h.Key == eventName && h.Value.Equals(handler));
	}

	public static void RemoveEvent(string eventName, Action<ScreenOrientation> handler, object owner)
	{
		msHandlers.RemoveAll(h => h.Key == eventName && h.Value.Equals(handler));
	}

	public static void FireEvent(string eventName)
	{
		// Looping over a copy lets a handler register or remove events while firing.
		foreach (var h in msHandlers.ToArray())
			if (h.Key == eventName && h.Value is Action)
				((Action)h.Value)();
	}

	public static void FireEvent(string eventName, ScreenOrientation argument)
	{
		foreach (var h in msHandlers.ToArray())
			if (h.Key == eventName && h.Value is Action<ScreenOrientation>)
				((Action<ScreenOrientation>)h.Value)(argument);
	}
}
