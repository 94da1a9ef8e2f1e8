/// <summary>
/// Puts the scene camera where the player stands.
/// </summary>
public static class CameraManipulator
{
	public static void SetCameraTransformToCurrentPlayerPositionTransform()
	{
	}
}
