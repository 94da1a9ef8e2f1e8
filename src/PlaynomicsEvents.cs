/// <summary>
/// Event names reported to Playnomics.
/// </summary>
public static class PlaynomicsEvents
{
	public const string MeasureDepth = "MeasureDepth_";
	public const string MeasureEngagement = "MeasureEngagement";
}
