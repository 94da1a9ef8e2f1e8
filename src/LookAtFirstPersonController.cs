/*
 * A MonoBehaviour exposing FindLookAtPoint, which has an empty body.
 */
using UnityEngine;

public class LookAtFirstPersonController : MonoBehaviour
{
	public void FindLookAtPoint()
	{
	}
}
