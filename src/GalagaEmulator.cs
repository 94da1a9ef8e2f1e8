using UnityEngine;

/// <summary>
/// The machine that hosts a mini-game: its controls, portrait UI and keyboard input object.
/// </summary>
public class GalagaEmulator : MonoBehaviour
{
	public GameObject MachineControls;
	public GameObject portraitUI;
	public GameObject KeyboardInputObject;
	public string galagaGame;

	public void StartGamePlay()
	{
		// The machine's mini-game sits beside this object under the machine.
		InspectableMiniGame game = transform.parent.GetComponentInChildren<InspectableMiniGame>();
		game.galagaInitialized = true;
		game.StartGameSession();
	}
}
