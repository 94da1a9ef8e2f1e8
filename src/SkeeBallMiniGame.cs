using UnityEngine;

public class SkeeBallMiniGame : InspectableMiniGame {
	
	private const int startingNumberOfBalls = 9;
	
	public GameObject skeeBall;
	public GameObject skeeBallGui;
	public float resetTime;
	public float xOriginClamp;
	public AudioClip StartGameAudioClip;
	public AudioClip RollClip;
	public AudioClip StartAudioClip;
	public AudioClip StartAudioClip2;
	public AudioClip EndAudioClip;
	public float minForce;
	public float maxForce;
	public float baseHorizForce;
	public GameObject instructionMessage;
	public float messageWaitTime;
	
	private GameObject mDisplayedMessage;
	private bool mGuiHidden;
	private float mStartingHeight;
	private float mStartingX = 0;
	
	/// <summary>
	/// Starts at nine; ResetGame restores it, and each roll takes one.
	/// </summary>
	private int numBallsLeft = startingNumberOfBalls;
	public int NumBallsLeft {
		get {
			return numBallsLeft;
		}
		set {
			numBallsLeft = value;
		}
	}

	private int currentScore = 0;
	public int CurrentScore {
		get {
			return currentScore;
		}
		set {
			currentScore = value;
		}
	}

	// Gui balls
	private GameObject mCurrGuiBalls = null;
	private int mActiveBalls;
	// Whether a press has taken a ball that the next drag rolls.
	private bool mBallInHand;
	
	protected override void OnEnterInspection() {
		if (ScreenLayoutManager.Instance.UseLandscapeLayout()) {
			galagaEmulator.MachineControls.GetComponent<HideMachineControls>().HideRemoteControlButtons(false);
		} else {
			ControlsHiderPortrait chp = galagaEmulator.portraitUI.GetComponentInChildren< ControlsHiderPortrait >();
			if (chp != null)
				chp.HideRemoteControlButtons( false );
		}
		ActivateInput();
	}
	
	protected override void OnExitInspection() {
		if (ScreenLayoutManager.Instance.UseLandscapeLayout()) {
			galagaEmulator.MachineControls.GetComponent<HideMachineControls>().HideRemoteControlButtons(true);
		} else {
    		ControlsHiderPortrait chp = galagaEmulator.portraitUI.GetComponentInChildren< ControlsHiderPortrait >();
    		if (chp != null)
    			chp.HideRemoteControlButtons( true );
		}
		DisableInput();
	}
	
	/// <summary>
	/// Resets before enabling input so a new session never sees balls or score from the last one.
	/// </summary>
	public override void StartGameSession() {
		ResetGame();
        ActivateInput();
	}
	
	public override void EndGameSession() {}
	
	public override void ShowHelp() {}
	
	public override void EnableInput() {
		ActivateInput();
	}
	
	public override void DisableInput() {
		Messager.UnsubscribeAll(this);
		mBallInHand = false;
	}

    private void OnInput(POINTER_INFO info)
    {
        switch (info.evt)
        {
            case POINTER_INFO.INPUT_EVENT.PRESS:
                OnInputPress(info);
                break;
            case POINTER_INFO.INPUT_EVENT.TAP:
                OnInputTap(info);
                break;
            case POINTER_INFO.INPUT_EVENT.DRAG:
                OnInputDrag(info);
                break;
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                OnInputRelease(info);
                break;
            default:
                break;
        }
    }

    private void OnInputPress(POINTER_INFO info)
    {
    	// A press takes the next ball while a session runs (its gui balls are not all gone) and
    	// there are balls left.
    	mBallInHand = mActiveBalls > 0 && numBallsLeft > 0;
    }

    private void OnInputTap(POINTER_INFO info)
    {
        // Tapped the machine, give it input focus
        galagaEmulator.KeyboardInputObject.GetComponent<UIControlKeyboard>().TakeFocus();

    }

    private void OnInputDrag(POINTER_INFO info)
    {
    	if (!mBallInHand)
    		return;
    	mBallInHand = false;

    	// The drag's sideways move shifts where the ball starts, within xOriginClamp; its length up the
    	// screen is the roll's force, between the least and the most.
    	float x = mStartingX + Mathf.Clamp(info.deltaPos.x / Screen.width, -xOriginClamp, xOriginClamp);
    	float force = Mathf.Clamp(info.deltaPos.y, minForce, maxForce);
    	GameObject ball = Instantiate(skeeBall) as GameObject;
    	ball.SetActive(true);
    	ball.transform.position = new Vector3(x, mStartingHeight, skeeBall.transform.position.z);
    	ball.GetComponent<SkeeBall>().GameOwner = this;
    	ball.rigidbody.AddForce(new Vector3(baseHorizForce * (x - mStartingX), 0f, force));
    	audio.PlayOneShot(RollClip);
    	--numBallsLeft;
    	Debug.Log("Skee-ball: rolled with force " + force + ", " + numBallsLeft + " balls left");
    }

    private void OnInputRelease(POINTER_INFO info)
    {
        // mHit and mHitObject are inherited; this only reacts to releases that hit GameArea within
        // the raycast distance.
        if (GameArea.collider.Raycast(info.cameraRay, out mHit, GALAGA_GAME_RAYCAST_DISTANCE))
        {
            mHitObject = mHit.collider.gameObject;
            if (mHitObject.name == "screen_touch_collider_landscape")
            {
                // The landscape collider starts play only in landscape layout, while the portrait
                // collider starts it in either layout.
                if (ScreenLayoutManager.Instance.UseLandscapeLayout())
                {
                    galagaEmulator.StartGamePlay();
                }
            }
            else if (mHitObject.name == "screen_touch_collider_portrait")
            {
                galagaEmulator.StartGamePlay();
            }
        }
    }
	
	// Use this for initialization
	private void Awake() {
	}
	
	void Start () {
		mStartingHeight = skeeBall.transform.position.y;
		mStartingX = skeeBall.transform.position.x;
	}
	
	private void ResetGame() {
		// Destroy Displayed message
		Destroy(mDisplayedMessage);

		// Reset score
		currentScore = 0;
	
		// Enable Input
		EnableInput();
	
		// Play start audio clip
		audio.PlayOneShot(StartAudioClip);
		
		// Clear any existing balls in gui
		DestroyGuiBalls();
		
		// Create balls in gui display
		mCurrGuiBalls = Instantiate(skeeBallGui) as GameObject;
		mCurrGuiBalls.SetActive(true);
		// Every ball in the new gui copy is shown, so the display starts full whatever state the
		// prefab was saved in.
		MeshRenderer[] balls = mCurrGuiBalls.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer ball in balls) {
			ball.enabled = true;
		}
		mActiveBalls = balls.Length;
		
		// Update number of balls left on side of machine
		numBallsLeft = startingNumberOfBalls;
		
		// Bounce player into position
		iTween.MoveTo(mCurrGuiBalls, iTween.Hash("position", new Vector3(mStartingX, mStartingHeight, -0.1749192f), "time", 0.5f, "easetype", iTween.EaseType.linear));
	}

	private void StartGame() {
		// Reset score
		currentScore = 0;
	
		// Re-Enable Input
		EnableInput();
	}
	
	private void EndGame() {
		// Play the end audio clip
		audio.PlayOneShot(EndAudioClip);
		Debug.Log("Skee-ball: game over, score " + currentScore);
	}
	
	/// <summary>
	/// Hides the last visible gui ball, and the matching ball on the machine's holder when
	/// galagaInitialized is set. Does nothing once mActiveBalls reaches zero.
	/// </summary>
	public void ReportBallDestroyed() {
		// Destroy gui element
		if(mCurrGuiBalls != null && mActiveBalls > 0) {
			MeshRenderer[] balls = mCurrGuiBalls.GetComponentsInChildren<MeshRenderer>();
			// Index mActiveBalls minus one must exist among the gui children and in smbh.balls, or
			// this throws.
			balls[mActiveBalls - 1].enabled = false;

    		// Show skeeball gui balls in corner of machine (only outside of inspect mode)
        	if (galagaInitialized) {
  				SkeeBallMachineBallHolder smbh = galagaEmulator.transform.parent.GetComponentInChildren<SkeeBallMachineBallHolder>();
				if (smbh != null)
					smbh.balls[mActiveBalls - 1].GetComponent<MeshRenderer>().enabled = false;
			}
  			
			// mActiveBalls starts at the gui's ball count when ResetGame creates the gui balls.
			--mActiveBalls;
			if (mActiveBalls == 0)
				EndGame();
		}
	}
	
	private void DestroyGuiBalls() {
		if(mCurrGuiBalls != null) {
			Destroy(mCurrGuiBalls);
		}
	}
	
	public override void HideGUIs(bool hide) {
		mGuiHidden = hide;
    }
}
