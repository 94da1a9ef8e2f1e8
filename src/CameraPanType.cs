/*
 * Marks a look-at target with the pan kind GetMachineLocationData reports.
 */
using UnityEngine;

public class CameraPanType : MonoBehaviour{
	
	public Enum type;
	
	public enum Enum {
		Default,
		JukeBox,
		Television,
		SkeeBall,
		RedemptionCounter,
		BasketBall,
		AirHockey,
		WizardOfWor,
	};
}
