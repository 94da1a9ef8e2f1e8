/*
 * RedoControls activates its object; ToggleLeaveMachineMode has an empty body.
 */
using UnityEngine;

public class InspectModeControlScript : MonoBehaviour
{
	public void RedoControls()
	{
		gameObject.SetActive(true);
	}

	public void ToggleLeaveMachineMode(bool leaving)
	{
	}
}
