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
	float yawOffset;								// How far the camera is turned off its focus, in degrees.

	void Start()
	{
		cameraFocusTransform = tableCenter;
		poolBalls = GetComponentsInChildren<PoolBall>();
		foreach (PoolBall ball in poolBalls)
			InitBall(ball);
		forceArrow.Hide();
	}

	///////////////////////////////////////////////////////
	///// events

	protected override void OnEnterInspection()
	{
		CreatePoolGui();
		SetupCameraControls();
	}

	protected override void OnExitInspection()
	{
		EndGameSession();
	}

	///////////////////////////////////////////////////////////////////////////
	///// public methods

	public override void StartGameSession()
	{
		GameStart();
	}

	public override void EndGameSession()
	{
		if (gameStarted)
			GameEnd();
		Cleanup();
	}

	public override void ShowHelp()
	{
		Debug.Log("Pool: press the cue ball, pull back and let go to shoot. Sink every ball; sinking the cue ball loses.");
	}

	public override void EnableInput()
	{
		ActivateInput();
		SetTouchColliderAlpha(alphaValueFull);
	}

	public override void DisableInput()
	{
		Messager.UnsubscribeAll(this);
		SetTouchColliderAlpha(alphaValueGone);
	}

	///////////////////////////////////////////////////////////////////////////
	///// internal methods

	void SetupCameraControls()
	{
		// The camera man stands back from the table at its farthest and turns to face it.
		cameraManTransform = GameObject.Find("CameraMan").transform;
		cameraManTransform.position = cameraFocusTransform.position + new Vector3(0f, maxHeightFromFocus, -maxDistanceFromFocus);
		yawOffset = 0f;
		StartLerpCamera();
	}

	void CleanupCameraControls()
	{
		StopLerpCamera();
		StopRubberBandCamera();
	}

	void OnInput(POINTER_INFO info)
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
		}
	}

	void OnInputPress(POINTER_INFO info)
	{
		StopRubberBandCamera();
		// A press on the cue ball takes the cue; anywhere else the camera moves.
		cueBallPress = cueBall.collider.Raycast(info.cameraRay, out mHit, GALAGA_GAME_RAYCAST_DISTANCE);
		if (cueBallPress)
			forceArrow.Show(cueBall.transform.position);
	}

	void OnInputTap(POINTER_INFO info)
	{
		cueBallPress = false;
		forceArrow.Hide();
	}

	void OnInputDrag(POINTER_INFO info)
	{
		if (cueBallPress)
		{
			forceArrow.Pull(info.deltaPos);
			return;
		}
		StopLerpCamera();
		MoveCamera(info.deltaPos.y * distanceDeltaSensitivity, info.deltaPos.x * yawDeltaSensitivity);
	}

	void OnInputRelease(POINTER_INFO info)
	{
		if (!cueBallPress)
		{
			StartRubberBandCamera();
			return;
		}
		// The shot: the pull scaled by the hitting strength, between the least and the most force. A
		// press and release with no pull is no shot, and input stays on.
		cueBallPress = false;
		forceArrow.Hide();
		if (forceArrow.aim == Vector3.zero)
			return;
		float force = Mathf.Clamp(forceArrow.aim.magnitude * hittingStrength, minForce, maxForce);
		firstBallHit = null;
		DisableInput();
		cueBall.rigidbody.AddForce(forceArrow.aim.normalized * force);
		audio.PlayOneShot(HitBallAudioClip);
		Debug.Log("Pool: shot with force " + force);
	}

	void GameStart()
	{
		gameStarted = true;
		RackTheBalls();
		ResetPoolGui();
		EnableInput();
		Debug.Log("Pool: game started");
	}

	void GameEnd()
	{
		gameStarted = false;
		DisableInput();
		Debug.Log("Pool: game over");
	}

	void Cleanup()
	{
		forceArrow.Hide();
		DestroyPoolGui();
		CleanupCameraControls();
		Messager.UnsubscribeAll(this);
	}

	void InitBall(PoolBall ball)
	{
		ball.rackPosition = ball.transform.position;
		if (ball.number == 0)
			cueBall = ball;
		ball.StartedMoving = b => numBallsMoving++;
		ball.StoppedMoving = b => { if (--numBallsMoving == 0) OnAllBallsStopped(); };
		ball.CollisionEntered = OnBallCollisionEnter;
		ball.TriggerEntered = OnTriggerEnterEvent;
		ball.Sunk = OnBallSunk;
	}

	void CheckForEndGame() 
	{
		if (!gameStarted)
			return;
		// Sinking the cue ball loses; sinking all the others wins.
		if (cueBall.sunk)
		{
			GameLose();
			return;
		}
		if (System.Array.TrueForAll(poolBalls, b => b.sunk || b == cueBall))
		{
			GameWin();
			return;
		}
		EnableInput();
	}

	void GameLose()
	{
		audio.PlayOneShot(YouLoseClip);
		Debug.Log("Pool: you lose");
		GameEnd();
	}

	void GameWin()
	{
		audio.PlayOneShot(CongratulationsClip);
		Debug.Log("Pool: you win");
		GameEnd();
	}

	void RackTheBalls()
	{
		foreach (PoolBall ball in poolBalls)
		{
			ball.CancelInvoke("FinishSinking");
			ball.sinking = ball.sunk = false;
			ball.gameObject.SetActive(true);
			ball.transform.position = ball.rackPosition;
			ball.Rest();
		}
		numBallsMoving = 0;
		firstBallHit = null;
		audio.PlayOneShot(RackingBallClip);
	}

	void CreatePoolGui()
	{
		if (poolGui == null)
			poolGui = ((GameObject)Instantiate(poolGuiPrefab)).GetComponent<PoolGui>();
		poolGui.gameObject.SetActive(true);
	}

	void DestroyPoolGui()
	{
		if (poolGui != null)
			Destroy(poolGui.gameObject);
		poolGui = null;
	}

	void PoolGuiBallSunk(PoolBall ball)
	{
		poolGui.ShowSunk(ball);
	}

	void ResetPoolGui()
	{
		poolGui.ResetBalls();
	}

	///////////////////////////////////////////////////////////////////////////
	///// event handlers

	void OnBallSunk(PoolBall ball, GameObject pocketObject)
	{
		audio.PlayOneShot(SinkAudioClip);
		ball.gameObject.SetActive(false);
		Debug.Log("Pool: " + ball.name + " sunk in " + pocketObject.name);
		if (ball != cueBall)
			PoolGuiBallSunk(ball);
		if (numBallsMoving == 0)
			OnAllBallsStopped();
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
		audio.PlayOneShot(HitWallClip);

		yield return null;

		// The ball comes off the cushion back onto the table.
		Vector3 velocity = ball.rigidbody.velocity;
		Vector3 position = ball.transform.position - tableCenter.position;
		switch (wallEnum)
		{
			case WallEnum.North:
				velocity.z = -Mathf.Abs(velocity.z);
				position.z = Mathf.Min(position.z, tableHalfHeight - ballRadius);
				break;
			case WallEnum.South:
				velocity.z = Mathf.Abs(velocity.z);
				position.z = Mathf.Max(position.z, ballRadius - tableHalfHeight);
				break;
			case WallEnum.West:
				velocity.x = Mathf.Abs(velocity.x);
				position.x = Mathf.Max(position.x, ballRadius - tableHalfWidth);
				break;
			case WallEnum.East:
				velocity.x = -Mathf.Abs(velocity.x);
				position.x = Mathf.Min(position.x, tableHalfWidth - ballRadius);
				break;
		}
		ball.rigidbody.velocity = velocity;
		ball.transform.position = tableCenter.position + position;
	}

	void OnAllBallsStopped()
	{
		// A ball still dropping into a pocket finishes the shot when it has sunk.
		if (System.Array.Exists(poolBalls, b => b.sinking))
			return;
		CheckForEndGame();
	}

	void OnBallCollisionEnter(PoolBall ball, Collision collision)
	{
		PoolBall other = collision.gameObject.GetComponent<PoolBall>();
		if (other != null)
		{
			if (ball == cueBall && firstBallHit == null)
			{
				firstBallHit = other;
				Debug.Log("Pool: first ball hit " + other.name);
			}
			audio.PlayOneShot(HitBallAudioClip);
			return;
		}
		WallEnum wall = collision.gameObject == northWall ? WallEnum.North
			: collision.gameObject == southWall ? WallEnum.South
			: collision.gameObject == westWall ? WallEnum.West
			: collision.gameObject == eastWall ? WallEnum.East : WallEnum.None;
		if (wall != WallEnum.None)
			StartCoroutine(ResolveWallCollision(ball, wall));
	}

	void OnTriggerEnterEvent(PoolBall ball, Collider other)
	{
		// The pockets are the table's triggers named Pocket...
		if (!ball.sinking && !ball.sunk && other.gameObject.name.StartsWith("Pocket"))
			ball.Sink(other.gameObject, timeForBallToSink, holeDepth);
	}

	void StartLerpCamera()
	{
		StartCoroutine(Co_LerpCameraManTransform(cameraManTransform.rotation, FocusRotation()));
	}

	void StopLerpCamera()
	{
		StopAllCoroutines();
	}

	void StartRubberBandCamera()
	{
		yawOffset = 0f;
		StartCoroutine(Co_RubberBandBacktoFocus(cameraManTransform.rotation, FocusRotation()));
	}

	void StopRubberBandCamera()
	{
		StopAllCoroutines();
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
		// Closer to or further from the focus, within the distance limits, at the height for that
		// distance; turned off the focus by at most maxRubberBandRotation, to spring back when let go.
		Vector3 offset = cameraManTransform.position - cameraFocusTransform.position;
		offset.y = 0f;
		float distance = Mathf.Clamp(offset.magnitude + distanceDelta, minDistanceFromFocus, maxDistanceFromFocus);
		cameraManTransform.position = cameraFocusTransform.position + offset.normalized * distance
			+ Vector3.up * Mathf.Lerp(minHeightFromFocus, maxHeightFromFocus, DistanceFraction());
		yawOffset = Mathf.Clamp(yawOffset + yawDelta, -maxRubberBandRotation, maxRubberBandRotation);
		cameraManTransform.rotation = FocusRotation() * Quaternion.AngleAxis(yawOffset, Vector3.up);
	}

	///////////////////////////////////////////////////////////////////////////
	///// helpers

	public override void HideGUIs(bool hide)
	{
		if (poolGui != null)
			poolGui.gameObject.SetActive(!hide);
		if (hide)
			forceArrow.Hide();
	}

	// How far the camera stands between its nearest (0) and farthest (1) from the focus.
	float DistanceFraction()
	{
		Vector3 offset = cameraManTransform.position - cameraFocusTransform.position;
		offset.y = 0f;
		return (offset.magnitude - minDistanceFromFocus) / (maxDistanceFromFocus - minDistanceFromFocus);
	}

	// Facing the focus, pitched down more the nearer the camera stands.
	Quaternion FocusRotation()
	{
		Vector3 toFocus = cameraFocusTransform.position - cameraManTransform.position;
		float yaw = Mathf.Atan2(toFocus.x, toFocus.z) * Mathf.Rad2Deg;
		float pitch = Mathf.Lerp(maxPitch, minPitch, DistanceFraction());
		return Quaternion.AngleAxis(yaw, Vector3.up) * Quaternion.AngleAxis(pitch, Vector3.right);
	}

	// The input collider shows how far input is taken.
	void SetTouchColliderAlpha(float alpha)
	{
		if (touchCollider != null && touchCollider.renderer != null)
			touchCollider.renderer.material.color = new Color(1f, 1f, 1f, alpha);
	}
}
