using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour
{

#region Variables
    private const float rotateLeftIncrement = 1.0f;
    private const float rotateRightIncrement = -1.0f;
    private const float rotationMax = 45f;
	private GameObject mPathLead;
	private GameObject mClickedObject;
	private GameObject mInspectModeControls;
	private GameObject mPlayerBody;
	private GameObject mTriggerMachine;// Record of which machine the player has triggered to exit
#endregion
#region Imports/Exports
	public string[] MachineNames;
	public Transform[] lookAtTargets;
	public float[] pathTimes;
	public GameObject InspectModeControls;
    public float rotationMagnitudeX;
    public float rotationMagnitudeY;
#endregion
#region Flags
    public bool IsInspecting { get; set; }
    
	public bool InteractionEnabled { get; set; }
#endregion
#region Properties
	public InspectableObject InspectedObject { get; set; }
#endregion
	// Use this for initialization
	void Start ()
	{
		mInspectModeControls = InspectModeControls;
		mPlayerBody = gameObject;
		// Make sure object is disabled
		DeactiveInspectMode();
		
		bool hasGyro = Arcade.GlobalState.DeviceHasGyroscope;
		gameObject.GetComponent<FirstPersonController>().enabled = !hasGyro;
	}
	
	void Update() {
#if UNITY_EDITOR || UNITY_ANDROID
		if(Input.GetKeyDown(KeyCode.X)) {
			gameObject.GetComponent<AsteroidsAttractScriptNonVector>().Go(0.5f);
		} else
#endif
		{

		}
	}
	
	public void GetMachineLocationData(string targetMachine, out Vector3 position, 
	out Vector3 lookAtPoint, out CameraPanType.Enum panType) {
		position = Vector3.zero;
		lookAtPoint = Vector3.zero;
		panType = CameraPanType.Enum.Default;
		
		for(int i = 0; i < MachineNames.Length; i++) {
			if(MachineNames[i] == targetMachine) {
				position = lookAtTargets[i].position;		
				
				// Wall games will always face toward the skeeball machine
				int lookAtIndex = 0;
				if(i > 2) {
					lookAtIndex = 2;
				} else {
					lookAtIndex = i;
				}
					
				lookAtPoint = lookAtTargets[lookAtIndex].position;		
				CameraPanType cameraType = lookAtTargets[i].gameObject.GetComponent< CameraPanType >();
				if(cameraType != null)
					panType = cameraType.type;
			}	
		}
	}
	
	public void DeactiveInspectMode() {
		iTween.Pause(gameObject);
	}
	
	public void ActivateInspectMode() {
		// Update the PathLead object so the iTween will not bounce back; without a PathLead in the
		// scene the camera's own object leads, and it is never destroyed here.
			iTween.Pause(gameObject);
			if(mPathLead != null && mPathLead != gameObject) {
				Destroy(mPathLead);
				mPathLead = null;
			}

		// Update new path mode
		mPathLead = GameObject.Find("PathLead");
		if(mPathLead == null) {
			mPathLead = gameObject;
		}
		mPathLead.transform.position = transform.position;
		mPathLead.transform.rotation = transform.rotation;
		
	}
	
	private void DestroyInspectModeControls() {
		Destroy( mInspectModeControls.gameObject ); 
		mInspectModeControls = null;
	}

	public void InspectMachine() {
		// Destroy machine outline
		if(mClickedObject != null) {	
			OutlineableObject clickableObjectScript = mClickedObject.gameObject.GetComponent< OutlineableObject >();
			if(clickableObjectScript != null) {
				clickableObjectScript.DeactivateOutline();
			}
		}
	}
	
	public void MoveToAnimationPoint(float moveTime) {
		var moveHash = new Hashtable();    		
		moveHash.Add("position", transform.position);		
		moveHash.Add("time", moveTime);		
 		moveHash.Add("easetype", iTween.EaseType.easeInOutSine);
		moveHash.Add("lookat", mClickedObject.transform.position);	
			
		iTween.MoveTo(mPathLead, moveHash);
		
		if(gameObject.GetComponent< LookAtFirstPersonController >() != null)
    		gameObject.GetComponent< LookAtFirstPersonController >().FindLookAtPoint();
	}
	
	public void StopCameraLerpMovement() {
		ResetToSpline();
	}
	
	public void InspectModeExit() {
		SetActiveInspectModeControls( false );
    	CancelInvoke( "CreateInspectedControls" );
    }
    public void InspectModeCancelExit() {
		SetActiveInspectModeControls( true );
	}
	
	public void InspectModeConfirmExit() {
    	Arcade.GlobalState.SetStateToArcade();
    }
  
	public void StartMiniGameSession() {
		// Call start game on minigame
    	var activeMachine = Arcade.GlobalState.CurrentMachine;
		InspectableMiniGame game = activeMachine.GetComponentInChildren< InspectableMiniGame >();
		if(game != null) {
			game.StartGameSession();
		}
	}
	
	public void LeaveMachine() {
		SetActiveInspectModeControls( false );
	}
	
	public void LeaveMachineFinish() {
    	Arcade.GlobalState.SetStateToArcade();
    	SetActiveInspectModeControls( true );
    	InteractionEnabled = true;
    }

	/// <summary>
	/// Creates all buttons in this place.
	/// </summary>
	public void CreateInspectedControls() {
		if( Arcade.GlobalState.CurrentMachine == null ) {
			Debug.LogWarning("Calling create controls when Arcade.GlobalState didn't know what the current machine was.");
			return;
		}

		if( mInspectModeControls.GetComponent< InspectModeControlScript >() == null )
			mInspectModeControls.AddComponent< InspectModeControlScript >();
		
		AddInspectBarButtons();
		mInspectModeControls.GetComponent< InspectModeControlScript >().RedoControls();
    	this.CancelInvoke( "CreateInspectedControls" ); 
	}

	private void AddInspectBarButtons() {
		SetupInspectModeControlButton( "Play", null, "LaunchCurrentGame", POINTER_INFO.INPUT_EVENT.RELEASE, false );
		SetupInspectModeControlButton( "StartMiniGame", null, "StartMiniGameSession", POINTER_INFO.INPUT_EVENT.RELEASE, false );
		SetupInspectModeControlButton( "GameCenter", null, "DisplayGameCenterForCurrentEmulator", POINTER_INFO.INPUT_EVENT.RELEASE, false );
		SetupInspectModeControlButton( "Leave", null, "InspectModeConfirmExit", POINTER_INFO.INPUT_EVENT.RELEASE, false );
		// Each inspected object keeps the buttons that apply to it.
		if( !(InspectedObject is EmulatorLauncher) ) {
			HideInspectModeControlButton( "Play" );
			HideInspectModeControlButton( "GameCenter" );
		}
		if( !(InspectedObject is InspectableMiniGame) )
			HideInspectModeControlButton( "StartMiniGame" );
	}

	private void SetupInspectModeControlButton( string buttonName, EZInputDelegate ezInputDelegate, string methodToInvoke, POINTER_INFO.INPUT_EVENT inputEvent, bool repeat ) {
		// A button without its own delegate runs methodToInvoke on inputEvent.
		Transform button = mInspectModeControls.transform.Find( buttonName );
		if( button == null )
			return;
		button.gameObject.SetActive( true );
		if( ezInputDelegate == null ) {
			ezInputDelegate = delegate( ref POINTER_INFO ptr ) {
				if( ptr.evt == inputEvent )
					SendMessage( methodToInvoke );
			};
		}
		button.GetComponent< UIButton >().SetInputDelegate( ezInputDelegate );
	}

	private void HideInspectModeControlButton( string buttonName ) {
		Transform button = mInspectModeControls.transform.Find( buttonName );
		if( button != null )
			button.gameObject.SetActive( false );
	}

    private void ReportRotateCW( ref POINTER_INFO info ) {
        rotationMagnitudeY = info.deltaPos.x;
    }
    
    private void ReportRotateCCW( ref POINTER_INFO info ) {
        rotationMagnitudeY = info.deltaPos.x;
    }
	
	public void RotateLeft() {
        rotationMagnitudeY = rotateLeftIncrement;
	}
	
	public void RotateRight() {
        rotationMagnitudeY = rotateRightIncrement;
	}
 
    public void ClampRotation( ref float x, ref float y ) {
        if( x > rotationMax ) {
            x = rotationMax;
        } else if( x < -rotationMax ) {
            x = -rotationMax;
        }
        
        if( y > rotationMax ) {
            y = rotationMax;
        } else if( y < -rotationMax ) {
            y = -rotationMax;
        }
    }

    public void SetRotationMagnitude( float x, float y ) {
        rotationMagnitudeX = x;
        rotationMagnitudeY = y;
    }

    public void GetRotationMagnitude(out float x, out float y ) {
        x = rotationMagnitudeX;
        y = rotationMagnitudeY;
    }

    public void ResetRotation() {
        rotationMagnitudeX = rotationMagnitudeY = 0f;
    }
	
	// Inspect Mode methods
	public void LaunchCurrentGame() {		
		// Enable mouse control again
    	GetComponent<TouchControlFirstPersonController>().DisableTouchControl();
		EmulatorLauncher launcher = InspectedObject as EmulatorLauncher;
		if( launcher != null )
			launcher.StartGame();
	}
	
	public void DisplayGameCenterForCurrentEmulator() {
    	GetComponent<TouchControlFirstPersonController>().enabled = false;
	}

	public void HidePressStart( bool toHide ) {
		CSharpUtils.HideCustomControls( "press_start_landscape" , toHide );
		CSharpUtils.HideCustomControls( "press_start_portrait" , toHide );
	}

	public void HideGameOver( bool toHide ) {
		CSharpUtils.HideCustomControls( "game_over_control_landscape" , toHide );
	}
	
	public void SnapToMachine( string targetMachine ) {
		
		// Find machine type and set triggerMachine variable
		mTriggerMachine = GameObject.Find(targetMachine);
		
		// Snap to target machine
		SnapToTargetMachine();
	}
	
	private void SnapToTargetMachine() {
		// Clamp rotation values from the mouse
		Quaternion rotation = transform.localRotation;
		rotation.x = 0.0f;
		rotation.z = 0.0f;
		transform.localRotation = rotation;
		
		// Move player
		Vector3 moveToPosition = mTriggerMachine.transform.position;
		moveToPosition.y = transform.position.y;
		StopCameraLerpMovement();
		iTween.MoveTo(mPlayerBody.gameObject, iTween.Hash("position",moveToPosition, "time",0.5f, "easetype",iTween.EaseType.linear));
	}
	
	void OnTriggerEnter(Collider other) {
		// Check if we are triggering exit of inspect mode
		if(other.transform.parent == null) {
			return;
		}
		AvatarDescriptorScript parent = other.transform.parent.GetComponent< AvatarDescriptorScript >();
		if(parent != null) {
			if(parent.assetName == "Emulator Dummy") {
				TriggerMachineExitInspection();
			}
		}
	}

	void OnTriggerExit(Collider other) {
		// Clear old value
		mTriggerMachine = null;
	}
	
	public void SetTriggerMachine(string machineName) {
		mTriggerMachine = GameObject.Find(machineName);
	}
	
	public void TriggerMachineExitInspection() {
		if(mTriggerMachine != null && Arcade.GlobalState.State == ArcadeSceneController.StateEnum.Arcade) {

			Hashtable moveHash = new Hashtable();
			moveHash.Add("position", SceneDataBroadcaster.DefaultStartPosition);
			moveHash.Add("lookat", new Vector3(0.0f, transform.position.y, -10.0f));
			moveHash.Add("time", 0.5f);
			moveHash.Add("easetype", iTween.EaseType.linear);
			moveHash.Add( "oncomplete" , "SetStateToArcade" );
    		moveHash.Add( "oncompletetarget", gameObject );
    		
			iTween.MoveTo(mPathLead, moveHash);
		}
	}

	public void SetActiveInspectModeControls( bool active ) {
		mInspectModeControls.SetActive( active );
		mInspectModeControls.GetComponent< InspectModeControlScript >().ToggleLeaveMachineMode( !active );
	}
	
	public void ResetToSpline() {
		CameraManipulator.SetCameraTransformToCurrentPlayerPositionTransform();
	}
}
