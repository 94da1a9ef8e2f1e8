/*
 * Turns an examined unlock object by touch drags, with a spin that dies away. Start puts the
 * arcade into the UnlockExamine state for this object and subscribes to touch gestures; OnDestroy
 * unsubscribes and returns to Unlockables. A drag sets the current x and y angles, a release folds
 * them into mBaseRotation, and each frame eases the object toward the base rotation turned by the
 * current angles while those angles decay to zero.
 */
using UnityEngine;

/// <summary>
/// This class manages the rotation of an
/// unlock object over time and with
/// user input.
/// </summary>
public class UnlockExaminer : MonoBehaviour {
	
	/// <summary>
	/// Degrees turned per drag across the whole screen: half the width gives 0.5 × 8 = 4 degrees.
	/// </summary>
	public float xRotateFactor = 8.0f;
	public float yRotateFactor = 2.0f;
	/// <summary>
	/// Degrees each current angle moves toward zero per frame; a 4 degree turn fades in 16 frames.
	/// </summary>
	public float decayRate = 0.25f;
	
	private float xRotateBase = 0.0f;
	private float yRotateBase = 0.0f;
	private float xCurrRotate = 0.0f;
	private float yCurrRotate = 0.0f;
    
	private Quaternion mBaseRotation = new Quaternion();
	
	void Start () {
		Arcade.GlobalState.SetStateToExamineUnlock(this.gameObject);
		Messager.Subscribe( this, Messaging.TOUCH_GESTURE , OnInput );
		// An angle of zero gives the identity rotation, whatever the axis.
		mBaseRotation = Quaternion.AngleAxis( 0.0f , transform.rotation * Vector3.one );
		InterpolationManager.Instance.AddInterpolation( new Interpolation( 0.1f , 0.25f , Fade.In ) );
	}

	void OnDestroy() {
		Messager.UnsubscribeAll( this );
		Arcade.GlobalState.SetStateToUnlockables();
	}
	
	void Update () {
		RotateUnlock();
	}
	
	private void OnInput( POINTER_INFO info ) {
		switch(info.evt) {
			case POINTER_INFO.INPUT_EVENT.TAP:
				break;
			case POINTER_INFO.INPUT_EVENT.DRAG:
                OnDrag( -info.deltaPos.x , info.deltaPos.y );
				break;
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				// Applies the finished drag to the base rotation and clears the current angles,
				// so the object stays where the drag left it.
				mBaseRotation *= Quaternion.AngleAxis( xCurrRotate , transform.rotation * Vector3.down );
                mBaseRotation *= Quaternion.AngleAxis( yCurrRotate , transform.rotation * Vector3.left );
				xRotateBase = xCurrRotate = 0f;
				yRotateBase = yCurrRotate = 0f;
				break;
			default:
				break;
		}
	}
	
	private void OnDrag( float x , float y ) {
        float xAdd = x / (Screen.width);
        float yAdd = y / (Screen.height);
		
		xCurrRotate = xRotateBase + xAdd * xRotateFactor;
        yCurrRotate = yRotateBase + yAdd * yRotateFactor;
	}
	
	private void RotateUnlock() {
		Quaternion currRotation = mBaseRotation;
        currRotation *= Quaternion.AngleAxis(xCurrRotate , transform.rotation * Vector3.down);
        currRotation *= Quaternion.AngleAxis(yCurrRotate, transform.rotation * Vector3.left);
		
		// Moving halfway each frame makes the object ease toward the target rather than jump.
		transform.rotation = Quaternion.Lerp( transform.rotation, currRotation, 0.5f );
		
		// The base follows the decayed angle, so a drag begun during the spin adds to what is
		// left; within decayRate of zero the angle snaps to zero.
		if( xCurrRotate > decayRate ) {
			xCurrRotate -= decayRate;
			xRotateBase = xCurrRotate;
		} else if( xCurrRotate < -decayRate ) {
			xCurrRotate += decayRate;
			xRotateBase = xCurrRotate;
		} else {
			xCurrRotate = 0f;
			xRotateBase = 0f;
		}
		
		if( yCurrRotate > decayRate ) {
			yCurrRotate -= decayRate;
			yRotateBase = yCurrRotate;
		} else if( yCurrRotate < -decayRate ) {
			yCurrRotate += decayRate;
			yRotateBase = yCurrRotate;
		} else {
			yCurrRotate = 0f;
			yRotateBase = 0f;
		}

	}
}
