/*
 * A MonoBehaviour whose DeactivateOutline method has an empty body.
 */
using UnityEngine;

public class OutlineableObject : MonoBehaviour
{
	public void DeactivateOutline()
	{
	}
}
