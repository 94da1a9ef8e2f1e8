using UnityEngine;

/// <summary>
/// An object of the arcade that the camera can inspect. Entering and leaving inspection call the
/// OnEnterInspection and OnExitInspection overrides.
/// </summary>
public class InspectableObject : MonoBehaviour
{
	/// <summary>
	/// Seconds the camera takes to close in before the inspect bar comes up.
	/// </summary>
	const float kControlsDelay = 0.5f;

	public string myName;

	// The camera inspects this object; its inspect bar comes up once the camera has closed in.
	public void EnterInspection()
	{
		CameraController camera = (CameraController)FindObjectOfType(typeof(CameraController));
		camera.InspectedObject = this;
		camera.IsInspecting = true;
		camera.InspectMachine();
		camera.Invoke("CreateInspectedControls", kControlsDelay);
		Debug.Log("Inspecting " + myName);
		OnEnterInspection();
	}

	public void ExitInspection()
	{
		CameraController camera = (CameraController)FindObjectOfType(typeof(CameraController));
		camera.InspectModeExit();
		camera.InspectedObject = null;
		camera.IsInspecting = false;
		Debug.Log("Left " + myName);
		OnExitInspection();
	}

	protected virtual void OnEnterInspection()
	{
	}

	protected virtual void OnExitInspection()
	{
	}
}
