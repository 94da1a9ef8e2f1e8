using UnityEngine;

/// <summary>
/// Tells whether the device is on Wi-Fi: the local area network is how it reaches the internet.
/// </summary>
public static class WiFiUtility
{
	public static bool IsNotOnWiFi
	{
		get { return Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork; }
	}
}
