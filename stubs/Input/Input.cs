// Stand-ins for the input device plug-ins: the on-screen joystick (its position set by the host)
// and the iCade controller (its keys set by the host).
using System.Collections.Generic;
using UnityEngine;

public class Joystick
{
    /// <summary>The stick's position, each axis from -1 to 1.</summary>
    public Vector3 position;

    public static Vector3 hostPosition;

    public Joystick() { }
}

public class iCadeController
{
    public static readonly HashSet<string> keysDown = new HashSet<string>();
}
