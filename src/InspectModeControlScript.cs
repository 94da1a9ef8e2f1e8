using UnityEngine;

public class InspectModeControlScript : MonoBehaviour
{
	public void RedoControls()
	{
	}

	public void ToggleLeaveMachineMode(bool leaving)
	{
	}
}
