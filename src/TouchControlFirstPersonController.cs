/*
 * DisableTouchControl sets enabled to false, switching this component off.
 */
using UnityEngine;

public class TouchControlFirstPersonController : MonoBehaviour
{
	public void DisableTouchControl()
	{
		enabled = false;
	}
}
