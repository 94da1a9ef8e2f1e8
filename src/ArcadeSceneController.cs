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
	}
	void Start()
	{
	}
   
    // Update is called once per frame
	void Update()
	{
	}
	
    // Subscribe to events and handlers
    void OnEnable() {
    }
    
    void OnDisable() {
    }
	
	private void OnLevelWasLoaded(int level) {

	}
	#endregion
	
	// =================== GENERAL METHODS ========================
	#region General Methods

	private void CreateBackgroundMusic() {
	}
	
	public void PlayBackgroundMusic(){
   }
	
	public void StopBackgroundMusic(){
	}

	private void FetchCamera() {
	}
	
    private void PlayTitleClip() {
	}

    public void HideScoreDisplay(bool toHide) {
	}

	public void HideToMainMenu( bool toHide ) {
	}

	public void HidePressStart( bool toHide ) {
		sceneCameraController.HidePressStart( toHide );
	}

	public void HideGameOver( bool toHide ) {
		sceneCameraController.HideGameOver( toHide );
	}
	
	public void HideFbLogoutButton( bool toHide, Transform root ) {
	}

	private void GetAnimationInformation(int index, bool backwards, out string animationName, out float speed)
	{
		animationName = null;
		speed = 0f;
	}
	
	private void FetchAnimation() {
	}
	
	private void PlayAnimationClip(string clipName, float normalizedStartTime, float speed)
	{
	}
	
    public void EndAnimation()
    {
    }
    
    private void AnimationComplete()
    {
    }

    private void IncrementActiveMachineIndex() {
	}
	
	private void DecrementActiveMachineIndex() {
	}

    public void SetActiveMachine(string machineName) {
    }
		
    #endregion
    
    // ================== INPUT HANDLER METHODS ==================
    #region InputEvents
	
    private void OnInput(POINTER_INFO info)
    {
	}

    public void OnTitleScreenTap() {
    }

    /// <summary>
    /// Changes the state of the camera man so that it goes into FreeRoam or back to normal.
    /// </summary>
    public void ChangeCameraMode() {
	}
	
	/// <summary>
	/// Sets active index to the next machine and moves the player towards that machine's animation point
	/// </summary>
	public void MoveToNextMachine() {
	}
	
	/// <summary>
	/// Sets active index to the previous machine and moves the player towards that machine's animation point
	/// </summary>
	public void MoveToPreviousMachine() {
	}
	
	/// <summary>
	/// This is the main handle to move the player to a predetermined position. Used externally.
	/// </summary>
	/// <param name=machineName>
	/// Name of the machine whose position we're trying to go to.
	/// </param> 
	public void MoveToMachine( string machineName ) {
	}
	
	#endregion
	
	#region StateMehods
	
    private void OnStart(bool fromLevelLoad )
    {
    }

    public void SetState(StateEnum newState)
    {
    }
	
	public void SetStateToExamineUnlock( GameObject unlock ) {
	}

	public void SetStateToArcade() {
	}

	public void SetStateToUnlockables() {
	}
	
	private void SetupState(bool fromOnStart, bool fromLevelLoad)
    {
    }

    private void SetUpActiveScreen() {
    }

    private void CleanupState()
    {
    }

    private void ResetCameraMan()
    {
    }
	
    private void OrientationChange( ScreenOrientation newOrientation )
    {
        SetUpActiveScreen();
		CreateBackgroundMusic();
    }
	
	// Called when media player is cancelled so we know to resume AMS music
	private void MediaPlayerCancelled() {
	}
	
	// Called when media player finishes the playing of a song
	private void MediaPlayerFinished( int count ) {
	}
        
    public void SetToPreviousState() {
    }
    
    #endregion

	#region SceneManipulationMethods

    private void SetCameraView( ViewEnum view)
    {
    }
    
    private void SetupCameraViewState()
    {
    }
    
    private void EnableInteraction( bool val )
    {
    }
    
    private void EnableCameraPhysics( bool val )
    {
    }
    
    private void MoveCameraToStartPosition()
    {
	}
    
    public void StopCameraLerpMovement()
    {
    }
    
	private void ShowNewsFeed(NewsFeedPhase phase) {
	}

	/// <summary>
	/// This method makes sure the rest of the game gets notified when active machine
	/// has changed.
	/// </summary>
	public void UpdateActiveMachine(string machineName) {
	}
	

	private void SplineToMachine( float movementTime ) {
	}

	private void FinishSplineToMachine() {
    }
	
	public void SnapToMachine( ) {
	}
    
    private void AnimateToNextMachine()
	{
	}

	private void AnimateToPreviousMachine()
	{
	}

    /// <summary>
    /// Toggles whether screen is fully active when screen methods like <code> SetActive </code> is called.
    /// </summary>
    public void SetActiveScreenActive( bool active ) {
    }
    
    public void EnableMachineNavigation( bool enable ) {
    }
	
    private void OnArcadeViewDrag( float x, float y )
    {
    }
    
    private void OnArcadeViewRelease( float x, float y ) {
    }

    public void OnArcadeViewRotate( float magnitude ) {
    }
    
    public void OnArcadeViewReleaseRotate( float magnitude ) {
    }

    public void OnArcadeViewReleaseRotate( ) {
    }

	/// <summary>
	/// Updates machine when we leave
	/// </summary>
	public void OnLeaveMachine() {
	}
	
	private static void ReportInitialGameStart() {
	}

	private static void SnapCameraToTransform(GameObject cameraMan, Camera cameraObj, Transform theTransform) {
	}

	public void UpdateHighScoreButton() {
	}

	public void RecreateInspectedControls() {
		sceneCameraController.InspectModeControls.GetComponent< InspectModeControlScript >().RedoControls();
	}

	private void HandleInputTapCallback( float x, float y ) {
	}

	private void HandleInputReleaseCallback( float x, float y ) {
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
