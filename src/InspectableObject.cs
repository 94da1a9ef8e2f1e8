using UnityEngine;

/// <summary>
/// An object of the arcade that the camera can inspect. Entering and leaving inspection call the
/// OnEnterInspection and OnExitInspection overrides.
/// </summary>
public class InspectableObject : MonoBehaviour
{
	public string myName;

	protected virtual void OnEnterInspection()
	{
	}

	protected virtual void OnExitInspection()
	{
	}
}
