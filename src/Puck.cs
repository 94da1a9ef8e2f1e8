/*
 * Declares a puck with write-only position, velocity and force vectors and public reset and hide
 * calls.
 */
using UnityEngine;

public class Puck : MonoBehaviour
{

	/////////////////////////////////////////
	///// properties

	public Vector3 OldPosition { set {} }
	/// <summary>
	/// Setters only; nothing can read these back.
	/// </summary>
	public Vector3 Position { set {} }
	public Vector3 Velocity { set {} }
	public Vector3 Force { set {} }

	/////////////////////////////////////////
	///// unity overrides

	void Start()
	{
		
	}

	/////////////////////////////////////////
	///// instance methods

	public void Reset()
	{

	}

	public void Hide(bool toHide)
	{
		
	}
}
