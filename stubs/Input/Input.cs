// Stand-ins for the input device plug-ins: the on-screen joystick (its position set by the host)
// and the iCade controller (its keys set by the host).
using System.Collections.Generic;
using UnityEngine;

public class Joystick
{
    /// <summary>Where the host holds the on-screen stick, each axis from -1 to 1.</summary>
    public static Vector3 hostPosition;

    public Vector3 position { get { return hostPosition; } }
}

public class iCadeController
{
    /// <summary>The iCade keys the host holds down.</summary>
    public static readonly HashSet<char> keysDown = new HashSet<char>();

    public bool GetKey(char key) { return keysDown.Contains(key); }
}
