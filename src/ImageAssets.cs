/// <summary>
/// Which size of image the device takes.
/// </summary>
public static class ImageAssets
{
	public static RetinaResolutionType RetinaResolutionType
	{
		get { return global::RetinaResolutionType.Retina; }
	}
}
