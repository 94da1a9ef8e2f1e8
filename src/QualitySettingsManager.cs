/// <summary>
/// Switches the rendering resolution while the news feed shows.
/// </summary>
public static class QualitySettingsManager
{
	public static bool RetinaResolution { get; private set; }

	public static void SetRetinaResolution()
	{
		RetinaResolution = true;
	}

	public static void SetNormalResolution()
	{
		RetinaResolution = false;
	}
}
