using UnityEngine;

/// <summary>
/// Puts the scene camera where the player stands.
/// </summary>
public static class CameraManipulator
{
	public static void SetCameraTransformToCurrentPlayerPositionTransform()
	{
		Camera camera = GameObject.Find("CameraMan").GetComponentInChildren<Camera>();
		camera.transform.localPosition = Vector3.zero;
	}
}
