using UnityEngine;

/// <summary>
/// Tells which layout the screen uses.
/// </summary>
public class ScreenLayoutManager
{
	private static ScreenLayoutManager msInstance = new ScreenLayoutManager();

	public static ScreenLayoutManager Instance { get { return msInstance; } }

	public bool UseLandscapeLayout()
	{
		return Screen.width > Screen.height;
	}
}
