using UnityEngine;

/// <summary>
/// Holds a layer mask, a skin width and cached collider extents for a rigidbody.
/// </summary>
public class DontGoThroughThings : MonoBehaviour 
{
	// what to collide with
	public LayerMask layerMask;
	
	// how to get past when colliding
	public float skinWidth = 0.1f;
	
	// extents of the collider
	float minimumExtent;
	float partialExtent;
	float sqrMinimumExtent;
	
	// how to hold rigidbody
	Rigidbody myRigidbody;
	
	void Awake()
	{	
	}
	
	void FixedUpdate()
	{
	}
}
