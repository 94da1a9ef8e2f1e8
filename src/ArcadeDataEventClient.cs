/// <summary>
/// Limits of the arcade's data events.
/// </summary>
public static class ArcadeDataEventClient
{
	public const int KPlayMax = 10;
	public const int KPlay2Max = 20;
}
