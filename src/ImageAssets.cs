using UnityEngine;

/// <summary>
/// Which size of image the device takes: retina screens are 960 pixels wide or more.
/// </summary>
public static class ImageAssets
{
	public static RetinaResolutionType RetinaResolutionType
	{
		get { return Mathf.Max(Screen.width, Screen.height) >= 960 ? global::RetinaResolutionType.Retina : global::RetinaResolutionType.NonRetina; }
	}
}
