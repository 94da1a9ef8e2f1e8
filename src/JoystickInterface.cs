using UnityEngine;

/// <summary>
/// Reads the on-screen joystick for the emulators.
/// </summary>
public class JoystickInterface
{
}
