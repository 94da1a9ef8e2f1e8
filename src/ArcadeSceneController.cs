using UnityEngine;
using System;
using System.Collections.Generic;

public class ArcadeSceneController : MonoBehaviour {

    #region Constants
    private const float lerpTime = 0.5f;
    private const float maxDragDistance = 1.0f;
    private const float rotationSensitivityX = 100f;
    private const float rotationSensitivityY = 50f;
    #endregion
    
    #region Variables
	
	string[] machineNames = {"Atari", "Galaga", "SkeeBall"};
	
	float[] pathSpeeds;
	
    string[] animationStops = {"Atari	Walk mesh 0","Galaga	Walk mesh 0","SkeeBall mirrorWalk 0"};
    #endregion
    
    #region Imports/References
    
    [SerializeField]
    private Transform cameraGameStartTransform;
    
    // Scene prefab references
    [SerializeField]
    private GameObject titleLandscapePrefab;
    [SerializeField]
    private GameObject titlePortraitPrefab;
    [SerializeField]
    private GameObject mainMenuPortraitPrefab;
    [SerializeField]
    private GameObject mainMenuLandscapePrefab;
	[SerializeField]
	private GameObject unlockablesScreenPrefab;
    [SerializeField]
    private GameObject scrollViewScreenPrefab;
    [SerializeField]
    private GameObject firstPersonViewScreenPrefab;
	[SerializeField]
	private GameObject gamesListPrefab;
    [SerializeField]
    private GameObject splashScrenControllerPrefab;
    [SerializeField]
    private GameObject creditsScreenPrefab;
    [SerializeField]
    private GameObject unlockExaminePrefab;
    [SerializeField]
    private GameObject iapShopLandscapePrefab;
	
	[SerializeField]
	private AudioClip backgroundAudioClip;
    [SerializeField]
    private AudioClip titleAudioClip;
    [SerializeField]
    private AudioClip tapToStartClip;
    #endregion
	
    #region Declarations
    private CameraController     sceneCameraController;
    private Camera               sceneCamera;
    private GameObject           sceneCameraMan;
	private GameObject 	         activeScreen;
    private GameObject           unlockExamineObject;
    private int                  activeMachineIndex= 0;
	private AudioSource          backgroundMusic;
	private bool 		         enableMachineNavigation;
	private Animation            movementAnimation;
    private CameraPanType.Enum   cameraPanType = CameraPanType.Enum.Default;
    private List<StateEnum>      stateStack;
	
    // Spline to machine variables
	private float xMax;
	private float yMax;
	private float currX;
	private float currY;
	private float xAdd;
	private float yAdd;
	private bool inSplineToMachine;

	//Media Player
	private bool mMediaPlayerWasPlaying;
    #endregion
    
    #region Shimmer Variable Declarations
	public Texture2D shimmerTexture;
	public Material shimmerMaterial;
    #endregion
    
    #region Delegates/Events
    public delegate void ChangedLocationHandler();

    public static event ChangedLocationHandler ChangedLocation;

	private delegate void AnimationCompletedCallBack();

	// What runs when the walk's clip has played out; null while no walk is under way.
	private AnimationCompletedCallBack mAnimationCompleted;
	#endregion
	
    #region Properties
    public static ArcadeSceneController Instance { get; set; }
    
    public GameObject GuiCamera { get; private set; }
    public StateEnum State { get; private set; }
    public ViewEnum CameraView { get; private set; }
    public GameObject CurrentMachine { get; private set; }
    public bool DeviceHasGyroscope { get { return false; } }
    
    // === CALLBACKS ===
    
    private Action<float, float> OnInputTapCallback { get; set; }
    
    private Action<float, float> OnInputReleaseCallback { get; set; }
    
    private Action<float, float> OnInputDragCallback { get; set; }
    #endregion
    
    // =================== UNITY3D API METHODS ====================
    
    #region Unity3D API Methods
	private void Awake()
	{
		Instance = this;
		stateStack = new List<StateEnum>();
		GuiCamera = GameObject.Find("GUICamera");
		FetchCamera();
		FetchAnimation();
		CreateBackgroundMusic();
		if (pathSpeeds == null) {
			pathSpeeds = new float[machineNames.Length];
			for (int i = 0; i < pathSpeeds.Length; i++)
				pathSpeeds[i] = 1f;
		}
	}
	void Start()
	{
		// A scene loaded back from a game has already resumed in OnLevelWasLoaded.
		if (stateStack.Count == 0)
			OnStart(false);
	}
   
    // Update is called once per frame
	void Update()
	{
		// The walk between machines ends when its clip has played out.
		if (mAnimationCompleted != null && !movementAnimation.isPlaying) {
			AnimationCompletedCallBack completed = mAnimationCompleted;
			mAnimationCompleted = null;
			completed();
		}
	}
	
    // Subscribe to events and handlers
    void OnEnable() {
        Messager.Subscribe(this, Messaging.TOUCH_GESTURE, OnInput);
        Observer.RegisterEvent("OrientationChange", OrientationChange, this);
    }
    
    void OnDisable() {
        Messager.UnsubscribeAll(this);
        Observer.RemoveEvent("OrientationChange", OrientationChange, this);
    }
	
	private void OnLevelWasLoaded(int level) {
		// Back from a game: the arcade opens on the machines, not on the title.
		OnStart(true);
	}
	#endregion
	
	// =================== GENERAL METHODS ========================
	#region General Methods

	private void CreateBackgroundMusic() {
		if (backgroundMusic == null) {
			backgroundMusic = gameObject.AddComponent<AudioSource>();
			backgroundMusic.loop = true;
		}
	}
	
	public void PlayBackgroundMusic(){
		// The player's own music from the media player plays instead.
		if (mMediaPlayerWasPlaying || (backgroundMusic.isPlaying && backgroundMusic.clip == backgroundAudioClip))
			return;
		backgroundMusic.clip = backgroundAudioClip;
		backgroundMusic.Play();
	}
	
	public void StopBackgroundMusic(){
		backgroundMusic.Stop();
	}

	private void FetchCamera() {
		sceneCameraMan = GameObject.Find("CameraMan");
		sceneCameraController = sceneCameraMan.GetComponent<CameraController>();
		sceneCamera = sceneCameraMan.GetComponentInChildren<Camera>();
	}
	
    private void PlayTitleClip() {
        backgroundMusic.clip = titleAudioClip;
        backgroundMusic.Play();
    }

    public void HideScoreDisplay(bool toHide) {
        CSharpUtils.HideCustomControls("score_display", toHide);
    }

	public void HideToMainMenu( bool toHide ) {
		CSharpUtils.HideCustomControls("to_main_menu", toHide);
	}

	public void HidePressStart( bool toHide ) {
		sceneCameraController.HidePressStart( toHide );
	}

	public void HideGameOver( bool toHide ) {
		sceneCameraController.HideGameOver( toHide );
	}
	
	public void HideFbLogoutButton( bool toHide, Transform root ) {
		Transform button = root.Find("fb_logout");
		if (button != null)
			button.gameObject.SetActive(!toHide);
	}

	private void GetAnimationInformation(int index, bool backwards, out string animationName, out float speed)
	{
		// Clip i walks from machine i to the next one; walking back plays the previous clip in reverse.
		int clip = backwards ? (index + machineNames.Length - 1) % machineNames.Length : index;
		animationName = animationStops[clip];
		speed = backwards ? -pathSpeeds[clip] : pathSpeeds[clip];
	}
	
	private void FetchAnimation() {
		movementAnimation = sceneCameraMan.GetComponent<Animation>();
	}
	
	private void PlayAnimationClip(string clipName, float normalizedStartTime, float speed)
	{
		AnimationState clip = movementAnimation[clipName];
		clip.normalizedTime = normalizedStartTime;
		clip.speed = speed;
		movementAnimation.Play(clipName);
		mAnimationCompleted = AnimationComplete;
	}
	
    public void EndAnimation()
    {
        movementAnimation.Stop();
        mAnimationCompleted = null;
        AnimationComplete();
    }
    
    private void AnimationComplete()
    {
        EnableMachineNavigation(true);
        UpdateActiveMachine(machineNames[activeMachineIndex]);
    }

    private void IncrementActiveMachineIndex() {
        activeMachineIndex = (activeMachineIndex + 1) % machineNames.Length;
    }
	
	private void DecrementActiveMachineIndex() {
		activeMachineIndex = (activeMachineIndex + machineNames.Length - 1) % machineNames.Length;
	}

    public void SetActiveMachine(string machineName) {
        int index = Array.IndexOf(machineNames, machineName);
        if (index >= 0)
            activeMachineIndex = index;
    }
		
    #endregion
    
    // ================== INPUT HANDLER METHODS ==================
    #region InputEvents
	
    private void OnInput(POINTER_INFO info)
    {
        Action<float, float> callback = null;
        Vector3 at = info.devicePos;
        switch (info.evt) {
            case POINTER_INFO.INPUT_EVENT.TAP:
                callback = OnInputTapCallback;
                break;
            case POINTER_INFO.INPUT_EVENT.DRAG:
                callback = OnInputDragCallback;
                at = info.deltaPos;
                break;
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                callback = OnInputReleaseCallback;
                break;
        }
        if (callback != null)
            callback(at.x, at.y);
    }

    public void OnTitleScreenTap() {
        if (State != StateEnum.TitleScreen)
            return;
        if (tapToStartClip != null)
            AudioSource.PlayClipAtPoint(tapToStartClip, Vector3.zero);
        SetState(StateEnum.MainMenu);
    }

    /// <summary>
    /// Changes the state of the camera man so that it goes into FreeRoam or back to normal.
    /// </summary>
    public void ChangeCameraMode() {
        if (CameraView == ViewEnum.FreeRoam) {
            SnapToMachine();
        } else {
            SetCameraView(ViewEnum.FreeRoam);
            EnableMachineNavigation(false);
        }
    }
	
	/// <summary>
	/// Sets active index to the next machine and moves the player towards that machine's animation point
	/// </summary>
	public void MoveToNextMachine() {
		if (enableMachineNavigation)
			AnimateToNextMachine();
	}
	
	/// <summary>
	/// Sets active index to the previous machine and moves the player towards that machine's animation point
	/// </summary>
	public void MoveToPreviousMachine() {
		if (enableMachineNavigation)
			AnimateToPreviousMachine();
	}
	
	/// <summary>
	/// This is the main handle to move the player to a predetermined position. Used externally.
	/// </summary>
	/// <param name=machineName>
	/// Name of the machine whose position we're trying to go to.
	/// </param> 
	public void MoveToMachine( string machineName ) {
		if (Array.IndexOf(machineNames, machineName) < 0) {
			Debug.LogWarning("No machine named " + machineName);
			return;
		}
		SetActiveMachine(machineName);
		SplineToMachine(lerpTime);
	}
	
	#endregion
	
	#region StateMehods
	
    private void OnStart(bool fromLevelLoad )
    {
        if (fromLevelLoad) {
            // Straight to the machines, with no walk up from the title.
            SetCameraView(ViewEnum.Snapped);
            SetState(StateEnum.Arcade);
            UpdateActiveMachine(machineNames[activeMachineIndex]);
            return;
        }
        ReportInitialGameStart();
        G.UpdateNotificationStrings();
        // The news feed definition saved by the last start is read now and decides the startup feed.
        // The content definition is removed at every exit (the downloader's OnDestroy), so the
        // content applies once Refresh has fetched it (on Wi-Fi), as the download calls Init again.
        DynamicContentDownloader downloader = (DynamicContentDownloader)FindObjectOfType(typeof(DynamicContentDownloader));
        if (downloader != null) {
            downloader.Init();
            downloader.Refresh();
        }
        SetState(splashScrenControllerPrefab != null ? StateEnum.SplashScreens : StateEnum.TitleScreen);
        ShowNewsFeed(NewsFeedPhase.Startup);
    }

    public void SetState(StateEnum newState)
    {
        if (stateStack.Count > 0 && newState == State)
            return;
        CleanupState();
        // Returning to a state on the stack drops the states above it.
        int at = stateStack.IndexOf(newState);
        if (at >= 0)
            stateStack.RemoveRange(at, stateStack.Count - at);
        stateStack.Add(newState);
        State = newState;
        Debug.Log("Arcade state: " + newState);
        SetupState(false, false);
    }
	
	public void SetStateToExamineUnlock( GameObject unlock ) {
		unlockExamineObject = unlock;
		SetState(StateEnum.UnlockExamine);
	}

	public void SetStateToArcade() {
		// Leaving a machine ends its inspection.
		if (sceneCameraController.IsInspecting) {
			sceneCameraController.InspectedObject.ExitInspection();
			OnLeaveMachine();
		}
		SetState(StateEnum.Arcade);
	}

	public void SetStateToUnlockables() {
		SetState(StateEnum.Unlockables);
	}
	
	private void SetupState(bool fromOnStart, bool fromLevelLoad)
    {
        OnInputTapCallback = OnInputDragCallback = OnInputReleaseCallback = null;
        switch (State) {
            case StateEnum.TitleScreen:
                ResetCameraMan();
                SetCameraView(ViewEnum.Intro);
                PlayTitleClip();
                OnInputTapCallback = HandleInputTapCallback;
                break;
            case StateEnum.MainMenu:
                SetCameraView(ViewEnum.Intro);
                PlayBackgroundMusic();
                break;
            case StateEnum.Music:
                // The player picks music from the media player.
                StopBackgroundMusic();
                mMediaPlayerWasPlaying = true;
                break;
            case StateEnum.Arcade:
                // From the menus the camera man walks up to the machine; in the arcade he stays.
                if (CameraView == ViewEnum.Intro)
                    MoveToMachine(machineNames[activeMachineIndex]);
                if (CameraView != ViewEnum.FreeRoam)
                    SetCameraView(ViewEnum.Snapped);
                PlayBackgroundMusic();
                UpdateHighScoreButton();
                OnInputTapCallback = HandleInputTapCallback;
                OnInputDragCallback = OnArcadeViewDrag;
                OnInputReleaseCallback = HandleInputReleaseCallback;
                break;
            case StateEnum.UnlockExamine:
                if (unlockExamineObject.GetComponent<UnlockExaminer>() == null)
                    unlockExamineObject.AddComponent<UnlockExaminer>();
                break;
        }
        HideToMainMenu(State == StateEnum.TitleScreen || State == StateEnum.MainMenu);
        SetUpActiveScreen();
    }

    private void SetUpActiveScreen() {
        if (activeScreen != null)
            Destroy(activeScreen);
        activeScreen = null;
        bool portrait = Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown;
        GameObject prefab = null;
        switch (State) {
            case StateEnum.SplashScreens: prefab = splashScrenControllerPrefab; break;
            case StateEnum.TitleScreen: prefab = portrait ? titlePortraitPrefab : titleLandscapePrefab; break;
            case StateEnum.MainMenu: prefab = portrait ? mainMenuPortraitPrefab : mainMenuLandscapePrefab; break;
            case StateEnum.DllStore: prefab = iapShopLandscapePrefab; break;
            case StateEnum.Unlockables: prefab = unlockablesScreenPrefab; break;
            case StateEnum.Arcade: prefab = firstPersonViewScreenPrefab; break;
            case StateEnum.Gallery: prefab = scrollViewScreenPrefab; break;
            case StateEnum.GamesList: prefab = gamesListPrefab; break;
            case StateEnum.Credits: prefab = creditsScreenPrefab; break;
            case StateEnum.UnlockExamine: prefab = unlockExaminePrefab; break;
        }
        if (prefab == null)
            return;
        activeScreen = (GameObject)Instantiate(prefab);
        activeScreen.name = prefab.name;
        activeScreen.SetActive(true);
        Debug.Log("Screen: " + prefab.name);
    }

    private void CleanupState()
    {
        if (activeScreen != null)
            Destroy(activeScreen);
        activeScreen = null;
        if (State == StateEnum.UnlockExamine)
            Destroy(unlockExamineObject.GetComponent<UnlockExaminer>());
    }

    private void ResetCameraMan()
    {
        StopCameraMan();
        activeMachineIndex = 0;
        sceneCameraController.ResetRotation();
        MoveCameraToStartPosition();
    }
	
    private void OrientationChange( ScreenOrientation newOrientation )
    {
        SetUpActiveScreen();
		CreateBackgroundMusic();
    }
	
	// Called when media player is cancelled so we know to resume AMS music
	private void MediaPlayerCancelled() {
		mMediaPlayerWasPlaying = false;
		PlayBackgroundMusic();
	}
	
	// Called when media player finishes the playing of a song
	private void MediaPlayerFinished( int count ) {
		mMediaPlayerWasPlaying = false;
		PlayBackgroundMusic();
	}
        
    public void SetToPreviousState() {
        if (stateStack.Count < 2)
            return;
        CleanupState();
        stateStack.RemoveAt(stateStack.Count - 1);
        State = stateStack[stateStack.Count - 1];
        Debug.Log("Arcade state: " + State);
        SetupState(false, false);
    }
    
    #endregion

	#region SceneManipulationMethods

    private void SetCameraView( ViewEnum view)
    {
        CameraView = view;
        Debug.Log("Camera view: " + view);
        SetupCameraViewState();
    }
    
    private void SetupCameraViewState()
    {
        EnableInteraction(CameraView != ViewEnum.Intro);
        EnableCameraPhysics(CameraView == ViewEnum.FreeRoam);
        EnableMachineNavigation(CameraView == ViewEnum.Snapped && !inSplineToMachine);
    }
    
    private void EnableInteraction( bool val )
    {
        sceneCameraController.InteractionEnabled = val;
    }
    
    private void EnableCameraPhysics( bool val )
    {
        // Free roaming walks the camera man as a body; otherwise the scripts move it.
        if (sceneCameraMan.rigidbody != null)
            sceneCameraMan.rigidbody.isKinematic = !val;
        sceneCameraMan.GetComponent<FirstPersonController>().enabled = val && !DeviceHasGyroscope;
    }
    
    private void MoveCameraToStartPosition()
    {
        if (cameraGameStartTransform != null)
            SnapCameraToTransform(sceneCameraMan, sceneCamera, cameraGameStartTransform);
    }
    
    public void StopCameraLerpMovement()
    {
        sceneCameraController.StopCameraLerpMovement();
    }
    
	private void ShowNewsFeed(NewsFeedPhase phase) {
		if (NewsFeedManager.DataList == null || NewsFeedManager.CurrentlyShowingNewsFeed || !DynamicContentDownloader.NewsFeed.Exists)
			return;
		if (phase == NewsFeedPhase.Startup && NewsFeedManager.HasShownStartupNewsFeed)
			return;
		NewsFeedDef def = NewsFeedManager.DataList.Find(d => IsNewsFeedDue(d, phase));
		if (def == null)
			return;
		NewsFeedManager.CurrentlyShowingNewsFeed = true;
		DynamicContentDownloader downloader = (DynamicContentDownloader)FindObjectOfType(typeof(DynamicContentDownloader));
		downloader.FetchTexturesForNewsFeed(def, phase, NewsFeedHUD.NewsFeedInstance.ShowFeed);
	}

	// None: never; Once: until it has been viewed in that phase; Repeat: each time.
	private static bool IsNewsFeedDue(NewsFeedDef def, NewsFeedPhase phase) {
		FrequencyEnum frequency = phase == NewsFeedPhase.Startup ? def.showStartup : phase == NewsFeedPhase.MultiTask ? def.showMultiTask : def.showInterstitial;
		return frequency == FrequencyEnum.Repeat || (frequency == FrequencyEnum.Once && !ArcadePlayerPrefs.HasKey(def.tag + "lastViewed" + phase));
	}

	/// <summary>
	/// This method makes sure the rest of the game gets notified when active machine
	/// has changed.
	/// </summary>
	public void UpdateActiveMachine(string machineName) {
		CurrentMachine = GameObject.Find(machineName);
		Debug.Log("Active machine: " + machineName);
		if (ChangedLocation != null)
			ChangedLocation();
	}
	

	private void SplineToMachine( float movementTime ) {
		Vector3 position, lookAtPoint;
		sceneCameraController.GetMachineLocationData(machineNames[activeMachineIndex], out position, out lookAtPoint, out cameraPanType);
		inSplineToMachine = true;
		EnableMachineNavigation(false);
		iTween.MoveTo(sceneCameraMan, iTween.Hash("position", position, "time", movementTime, "oncomplete", "FinishSplineToMachine", "oncompletetarget", gameObject));
	}

	private void FinishSplineToMachine() {
        inSplineToMachine = false;
        EnableMachineNavigation(CameraView == ViewEnum.Snapped);
        UpdateActiveMachine(machineNames[activeMachineIndex]);
    }
	
	// The camera man stops where he is: no walk clip, no spline.
	private void StopCameraMan() {
		movementAnimation.Stop();
		mAnimationCompleted = null;
		iTween.Pause(sceneCameraMan);
		inSplineToMachine = false;
	}

	public void SnapToMachine( ) {
		StopCameraMan();
		SetCameraView(ViewEnum.Snapped);
		sceneCameraController.SnapToMachine(machineNames[activeMachineIndex]);
		UpdateActiveMachine(machineNames[activeMachineIndex]);
	}
    
    private void AnimateToNextMachine()
	{
		WalkToMachine(false);
	}

	private void AnimateToPreviousMachine()
	{
		WalkToMachine(true);
	}

	// Walks along the clip to the next machine, or back along the previous machine's clip.
	private void WalkToMachine(bool backwards)
	{
		string clip;
		float speed;
		GetAnimationInformation(activeMachineIndex, backwards, out clip, out speed);
		if (backwards)
			DecrementActiveMachineIndex();
		else
			IncrementActiveMachineIndex();
		EnableMachineNavigation(false);
		PlayAnimationClip(clip, backwards ? 1f : 0f, speed);
	}

    /// <summary>
    /// Toggles whether screen is fully active when screen methods like <code> SetActive </code> is called.
    /// </summary>
    public void SetActiveScreenActive( bool active ) {
        if (activeScreen != null)
            activeScreen.SetActive(active);
    }
    
    public void EnableMachineNavigation( bool enable ) {
        enableMachineNavigation = enable;
    }
	
    private void OnArcadeViewDrag( float x, float y )
    {
        // A drag step moves at most maxDragDistance screens; a whole screen turns by the sensitivity.
        float turnX = Mathf.Clamp(x / Screen.width, -maxDragDistance, maxDragDistance) * rotationSensitivityX;
        float turnY = Mathf.Clamp(y / Screen.height, -maxDragDistance, maxDragDistance) * rotationSensitivityY;
        EmulatorLauncher launcher = sceneCameraController.InspectedObject as EmulatorLauncher;
        if (launcher != null) {
            launcher.Pivot(turnX);
            return;
        }
        float rotX, rotY;
        sceneCameraController.GetRotationMagnitude(out rotX, out rotY);
        rotX += turnY;
        rotY += turnX;
        sceneCameraController.ClampRotation(ref rotX, ref rotY);
        sceneCameraController.SetRotationMagnitude(rotX, rotY);
        sceneCamera.transform.localRotation = Quaternion.AngleAxis(rotY, Vector3.up) * Quaternion.AngleAxis(rotX, Vector3.left);
    }
    
    private void OnArcadeViewRelease( float x, float y ) {
        OnArcadeViewReleaseRotate();
    }

    public void OnArcadeViewRotate( float magnitude ) {
        OnArcadeViewDrag(magnitude * Screen.width / rotationSensitivityX, 0f);
    }
    
    public void OnArcadeViewReleaseRotate( float magnitude ) {
        OnArcadeViewRotate(magnitude);
        OnArcadeViewReleaseRotate();
    }

    public void OnArcadeViewReleaseRotate( ) {
        // Let go, the view looks straight ahead again.
        sceneCameraController.ResetRotation();
        sceneCamera.transform.localRotation = Quaternion.identity;
    }

	/// <summary>
	/// Updates machine when we leave
	/// </summary>
	public void OnLeaveMachine() {
		SnapToMachine();
		UpdateHighScoreButton();
	}
	
	private static void ReportInitialGameStart() {
		if (!ArcadeCloudValues.kCanCollectAnalytics)
			return;
		Playnomics.GetInstance().trackEvent(PlaynomicsEvents.MeasureEngagement, "Arcade", "InitialGameStart", 0);
	}

	private static void SnapCameraToTransform(GameObject cameraMan, Camera cameraObj, Transform theTransform) {
		cameraMan.transform.position = theTransform.position;
		cameraMan.transform.rotation = theTransform.rotation;
		cameraObj.transform.localRotation = Quaternion.identity;
	}

	public void UpdateHighScoreButton() {
		// The high score button is for the machines with a game.
		CSharpUtils.HideCustomControls("high_score_button", CurrentMachine == null || CurrentMachine.GetComponentInChildren<EmulatorLauncher>() == null);
	}

	public void RecreateInspectedControls() {
		sceneCameraController.InspectModeControls.GetComponent< InspectModeControlScript >().RedoControls();
	}

	private void HandleInputTapCallback( float x, float y ) {
		if (State == StateEnum.TitleScreen) {
			OnTitleScreenTap();
			return;
		}
		// In the arcade a tap inspects the machine ahead.
		if (State == StateEnum.Arcade && !sceneCameraController.IsInspecting && enableMachineNavigation && CurrentMachine != null) {
			InspectableObject machine = CurrentMachine.GetComponentInChildren<InspectableObject>();
			if (machine != null)
				machine.EnterInspection();
		}
	}

	private void HandleInputReleaseCallback( float x, float y ) {
		OnArcadeViewRelease(x, y);
	}
	
    #endregion
	
	
#if UNITY_EDITOR || UNITY_ANDROID
	// Utility method that allows us to draw text in the scene, similar to 3dstudiomax viewports. Useful for debugging the
	// values of variables.
 	void OnGUI () {
		GUI.Label(new Rect(Screen.width - 200,0, 200, 50), "SIZE:" + Screen.width + " x " + Screen.height);
		GUI.Label(new Rect(Screen.width - 200,20, 200, 50), "POS:" + Input.mousePosition + "    ASPECT:" + sceneCamera.aspect);
 	}
#endif
    
    public enum StateEnum
    {
        SplashScreens,
        TitleScreen,
        MainMenu,
        GameCenter,
        Music,
        DllStore,
        Unlockables,
        Arcade,
        Gallery,
        GamesList,
        Credits,
        UnlockExamine
    };
    
    public enum ViewEnum
    {
        Intro,
        Snapped,
        FreeRoam
    };
}
