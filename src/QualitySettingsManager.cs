/// <summary>
/// Switches the rendering resolution while the news feed shows.
/// </summary>
public static class QualitySettingsManager
{
	public static void SetRetinaResolution()
	{
	}

	public static void SetNormalResolution()
	{
	}
}
