using UnityEngine;

/// <summary>
/// The screen driver prefab's component (ScreenDriverPad or ScreenDriverPhone, which EmuOrientationListener
/// instantiates), with its display settings; it has no behaviour of its own.
/// </summary>
public class ScreenDriver : MonoBehaviour
{
	public class DisplaySettings
	{
	}
}
