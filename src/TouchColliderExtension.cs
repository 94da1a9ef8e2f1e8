/*
 * Passes the click, drag and release messages this collider gets on to extensionParent, with the
 * same camera ray, so a separate collider can act as extra touch area for that parent.
 */
using UnityEngine;

public class TouchColliderExtension : MonoBehaviour
{

    /// <summary>
    /// The parent need not handle any of the three messages.
    /// </summary>
    public GameObject extensionParent = null;

    public TouchColliderExtension()
        : base()
    {
    }

    private void OnClick(Ray cameraRay)
    {
        extensionParent.SendMessage("OnClick", cameraRay, SendMessageOptions.DontRequireReceiver);
    }

    private void OnDrag(Ray cameraRay)
    {
        extensionParent.SendMessage("OnDrag", cameraRay, SendMessageOptions.DontRequireReceiver);
    }

    private void OnRelease(Ray cameraRay)
    {
        extensionParent.SendMessage("OnRelease", cameraRay, SendMessageOptions.DontRequireReceiver);
    }

}
