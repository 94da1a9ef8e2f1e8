/// <summary>
/// Values that the arcade reads from its cloud settings.
/// </summary>
public static class ArcadeCloudValues
{
	public static bool kCanCollectAnalytics = true;
}
