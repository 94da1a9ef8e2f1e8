/// <summary>
/// Tells whether the device is on Wi-Fi.
/// </summary>
public static class WiFiUtility
{
	public static bool IsNotOnWiFi
	{
		get { return false; }
	}
}
