using UnityEngine;

/// <summary>
/// Drives the game screen and control panels for portrait, landscape and one-handed layouts.
/// </summary>
public class ScreenDriver : MonoBehaviour
{
	public class DisplaySettings
	{
	}
}
