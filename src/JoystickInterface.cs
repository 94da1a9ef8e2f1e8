using UnityEngine;

/// <summary>
/// Reads the on-screen joystick for the emulators.
/// </summary>
public class JoystickInterface
{
	private Joystick mJoystick = new Joystick();

	public Vector3 position
	{
		get { return mJoystick.position; }
	}
}
