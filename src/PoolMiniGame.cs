using UnityEngine;
using System.Collections;


/// <summary>
/// Pool table mini-game built on InspectableMiniGame, with shot force, pockets, sounds and camera
/// control.
/// </summary>
public class PoolMiniGame : InspectableMiniGame
{

	public GameObject poolGuiPrefab;

	public AudioClip HitBallAudioClip;				// Hitting the ball sound.
	public AudioClip SinkAudioClip;					// ball sinking sound.
	public AudioClip HitWallClip;					// ball hitting a wall sound
	public AudioClip RackingBallClip;				// new game sound (racking)
	public AudioClip CongratulationsClip;			// game won sound
	public AudioClip YouLoseClip;			// game lost sound

	public Collider touchCollider;

	public GameObject northWall;					// top of the pool table
	public GameObject southWall;					// bottom of the pool table
	public GameObject westWall;						// left of the pool table
	public GameObject eastWall;						// right of the pool table

	public float minDistanceFromFocus;
	public float maxDistanceFromFocus;
	public float minHeightFromFocus;
	public float maxHeightFromFocus;
	public float minPitch;
	public float maxPitch;
	public float yawDeltaSensitivity;
	public float distanceDeltaSensitivity;
	public float cameraLerpTime;

	public Transform			tableCenter;		// the center of the pool table

	public Arrow				forceArrow;			// Arrow to show force direction

	/// <summary>
	/// Ball diameter is therefore 0.1, twice this radius.
	/// </summary>
	const float ballRadius = 0.05f;
	/// <summary>
	/// The full table is 1.6 wide by 2.8 long, twice each half size.
	/// </summary>
	const float tableHalfWidth = 0.8f;
	const float tableHalfHeight = 1.4f;
	const float holeDepth = 0.15f;
	/// <summary>
	/// Distance cap for the rubber-banded camera, in world units.
	/// </summary>
	const float maxRubberBandMovement = 0.5f;		// The maximum movement of the camera if it was being rubberbanded.
	/// <summary>
	/// Rotation cap for the rubber-banded camera, in degrees.
	/// </summary>
	const float maxRubberBandRotation = 20f;		// The maximum rotation of the camera if it was being rubberbanded around its current focus.

	Transform cameraFocusTransform;					// The transform the camera will look at.
	PoolBall[] poolBalls;							// All the pool balls.
	PoolGui poolGui;								// Gui that shows the status of the balls that have been knocked in.

	public float alphaValueFull;					// The opacity of the input collider when enabled.
	public float alphaValueGone;					// The opacity of the input collider when disabled.
	/// <summary>
	/// Together with maxForce, this bounds the force a shot may apply.
	/// </summary>
	public float minForce;							// The minimum amount of force that can be applied.
	public float maxForce;							// The maximum amount of force that be applied.
	public float hittingStrength;					// A scalar that determines the power of the shot.
	public float timeForBallToSink;					// the amount of time needed for a ball to sink after falling into a pocket.

	PoolBall cueBall;								// The cue ball.
	PoolBall firstBallHit;							// The first ball hit by the cueball.

	bool cueBallPress;								// Whether or not the cue ball was hit.
	Transform cameraManTransform;					// The transform to manipulate for the camera.
	bool gameStarted;								// Whether or not the game has started.
	/// <summary>
	/// Counts the balls still in motion, one per ball.
	/// </summary>
	int numBallsMoving;								// The number of balls moving.

	void Start()
	{


	}

	///////////////////////////////////////////////////////
	///// events

	protected override void OnEnterInspection()
	{

	}

	protected override void OnExitInspection()
	{

	}

	///////////////////////////////////////////////////////////////////////////
	///// public methods

	public override void StartGameSession()
	{

	}

	public override void EndGameSession()
	{

	}

	public override void ShowHelp()
	{

	}

	public override void EnableInput()
	{

	}

	public override void DisableInput()
	{

	}

	///////////////////////////////////////////////////////////////////////////
	///// internal methods

	void SetupCameraControls()
	{

	}

	void CleanupCameraControls()
	{

	}

	void OnInput(POINTER_INFO info)
	{

	}

	void OnInputPress(POINTER_INFO info)
	{

	}

	void OnInputTap(POINTER_INFO info)
	{

	}

	void OnInputDrag(POINTER_INFO info)
	{

	}

	void OnInputRelease(POINTER_INFO info)
	{

	}

	void GameStart()
	{

	}

	void GameEnd()
	{

	}

	void Cleanup()
	{

	}

	void InitBall(PoolBall ball)
	{
		
	}

	void CheckForEndGame() 
	{
		
	}

	void GameLose()
	{

	}

	void GameWin()
	{

	}

	void RackTheBalls()
	{

	}

	void CreatePoolGui()
	{

	}

	void DestroyPoolGui()
	{

	}

	void PoolGuiBallSunk(PoolBall ball)
	{

	}

	void ResetPoolGui()
	{

	}

	///////////////////////////////////////////////////////////////////////////
	///// event handlers

	void OnBallSunk(PoolBall ball, GameObject pocketObject)
	{

	}



	/// <summary>
	/// None comes first, so a default WallEnum value means no wall.
	/// </summary>
	enum WallEnum
	{
		None,
		North,
		South,
		West,
		East
	}

	/// <summary>
	/// Yields once, so callers must start it as a coroutine rather than call it directly.
	/// </summary>
	IEnumerator ResolveWallCollision(PoolBall ball, WallEnum wallEnum)
	{

		yield return null;

	}

	void OnAllBallsStopped()
	{

	}

	void OnBallCollisionEnter(PoolBall ball, Collision collision)
	{
		
	}

	void OnTriggerEnterEvent(PoolBall ball, Collider other)
	{

	}

	void StartLerpCamera()
	{

	}

	void StopLerpCamera()
	{

	}

	void StartRubberBandCamera()
	{

	}

	void StopRubberBandCamera()
	{

	}

	/// <summary>
	/// Turns the camera man from startRotation to endRotation over cameraLerpTime seconds. If
	/// cameraLerpTime is zero or less, the loop never runs and the rotation is left as it was.
	/// </summary>
	IEnumerator Co_LerpCameraManTransform(Quaternion startRotation, Quaternion endRotation)
	{
		float start = Time.time;

		while (Time.time - start < cameraLerpTime)
		{
			// Waits a frame first, so the first rotation is set one frame after the start.
			yield return 0;

			// Quaternion.Slerp clamps t to the 0 to 1 range, so an overshoot on the last frame
			// lands exactly on endRotation. With a 0.5 s lerp, 0.25 s in gives t = 0.5, halfway.
			cameraManTransform.rotation = Quaternion.Slerp(startRotation, endRotation, (Time.time - start)/cameraLerpTime);
		}
	}

	/// <summary>
	/// Same timing as Co_LerpCameraManTransform, applied when the camera springs back to its focus.
	/// </summary>
	IEnumerator Co_RubberBandBacktoFocus(Quaternion startRotation, Quaternion endRotation)
	{
		float start = Time.time;

		while (Time.time - start < cameraLerpTime)
		{
			yield return 0;

			cameraManTransform.rotation = Quaternion.Slerp(startRotation, endRotation, (Time.time - start)/cameraLerpTime);
		}
	}

	void MoveCamera(float distanceDelta, float yawDelta)
	{

	}

	///////////////////////////////////////////////////////////////////////////
	///// helpers

	public override void HideGUIs(bool hide)
	{
	}
}
