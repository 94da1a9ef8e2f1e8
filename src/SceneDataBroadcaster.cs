using UnityEngine;

/// <summary>
/// Scene data that other scripts read.
/// </summary>
public static class SceneDataBroadcaster
{
	public static Vector3 DefaultStartPosition;
}
