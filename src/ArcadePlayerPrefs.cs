/*
 * Passes ints, strings and key checks straight to PlayerPrefs. A long is stored as its decimal
 * string.
 */
using UnityEngine;

/// <summary>
/// The arcade's player prefs: PlayerPrefs, with longs kept as strings.
/// </summary>
public static class ArcadePlayerPrefs
{
	public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }

	public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }

	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

	public static string GetString(string key) { return PlayerPrefs.GetString(key); }

	public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }

	/// <summary>
	/// PlayerPrefs has no long type, so 5000000000 is stored as "5000000000".
	/// </summary>
	public static void SetLong(string key, long value) { PlayerPrefs.SetString(key, value.ToString()); }
}
