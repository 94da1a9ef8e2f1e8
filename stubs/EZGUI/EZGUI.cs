// Stand-in for the EZ GUI on-screen GUI plug-in: pointer info, input delegates, buttons and sprites (a tint, no drawing).
// The host presses a button by calling its input delegates with a PRESS, then a RELEASE.
using UnityEngine;

public struct POINTER_INFO
{
    public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, DRAG, RELEASE_OFF }

    public INPUT_EVENT evt;
    public Vector3 devicePos;
    public Vector3 deltaPos;
    public Ray cameraRay;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public class UIButton : SpriteRoot
{
    EZInputDelegate mInputDelegate;

    public void SetInputDelegate(EZInputDelegate del) { mInputDelegate = del; }

    /// <summary>What a touch on the button does: its delegates get the pointer event.</summary>
    public void OnInput(POINTER_INFO.INPUT_EVENT evt)
    {
        POINTER_INFO ptr = new POINTER_INFO { evt = evt };
        if (mInputDelegate != null) mInputDelegate(ref ptr);
    }
}

public class SpriteRoot : MonoBehaviour
{
    public Color color = Color.white;

    public void SetColor(Color c) { color = c; }
}
