/*
 * Switches the arcade's global state to unlockables while inspected, and back to arcade on exit.
 */
using UnityEngine;



public class RedemptionCounter : InspectableObject {

	protected override void OnEnterInspection()
	{
		Arcade.GlobalState.SetStateToUnlockables();
	}

	protected override void OnExitInspection()
	{
		Arcade.GlobalState.SetStateToArcade();
	}

}
