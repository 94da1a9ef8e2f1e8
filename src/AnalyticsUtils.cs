using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reports analytics events with a map of named values.
/// </summary>
public static class AnalyticsUtils
{
	public const string kMachineGameScore = "MachineGameScore";
	public const string kMachineGameName = "GameName";
	public const string kMachineScore = "Score";
	public const string kMachineProgress = "Progress";

	/// <summary>
	/// Pairs up the objects as name, value, name, value...
	/// </summary>
	public static Dictionary<string, object> DictionaryFromObjects(object[] objects)
	{
		Dictionary<string, object> map = new Dictionary<string, object>();
		for (int i = 0; i + 1 < objects.Length; i += 2)
			map[objects[i].ToString()] = objects[i + 1];
		return map;
	}

	public static void ReportEventWithMap(string eventName, Dictionary<string, object> map)
	{
		if (ArcadeCloudValues.kCanCollectAnalytics)
			Flurry.LogEvent(eventName + " " + string.Join(", ", System.Linq.Enumerable.Select(map, p => p.Key + "=" + p.Value)));
	}
}
