/*
 * Hides or shows its own object: true deactivates it, false reactivates it.
 */
using UnityEngine;

public class HideMachineControls : MonoBehaviour
{
	public void HideRemoteControlButtons(bool hide)
	{
		gameObject.SetActive(!hide);
	}
}
