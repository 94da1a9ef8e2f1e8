using System;
using UnityEngine;

/// <summary>
/// A ball of the pool table. It tells its game when it starts and stops moving, what it hits and
/// what it enters, and sinks into a pocket over a time.
/// </summary>
public class PoolBall : MonoBehaviour
{
	/// <summary>
	/// Slower than this, in units per second, a ball comes to rest.
	/// </summary>
	const float kRestSpeed = 0.01f;

	/// <summary>
	/// 0 is the cue ball.
	/// </summary>
	public int number;
	public Vector3 rackPosition;
	public bool sinking;
	public bool sunk;

	public Action<PoolBall> StartedMoving;
	public Action<PoolBall> StoppedMoving;
	public Action<PoolBall, Collision> CollisionEntered;
	public Action<PoolBall, Collider> TriggerEntered;
	public Action<PoolBall, GameObject> Sunk;

	bool mMoving;
	GameObject mPocket;

	void FixedUpdate()
	{
		bool moving = rigidbody.velocity.magnitude > kRestSpeed;
		if (!moving)
			rigidbody.velocity = Vector3.zero;
		if (moving == mMoving)
			return;
		mMoving = moving;
		if (moving)
			StartedMoving(this);
		else
			StoppedMoving(this);
	}

	// Stops the ball where it is; it is not moving, so no StoppedMoving follows.
	public void Rest()
	{
		rigidbody.velocity = Vector3.zero;
		mMoving = false;
	}

	void OnCollisionEnter(Collision collision)
	{
		CollisionEntered(this, collision);
	}

	void OnTriggerEnter(Collider other)
	{
		TriggerEntered(this, other);
	}

	// Drops into the pocket and comes to rest; after sinkTime it has sunk.
	public void Sink(GameObject pocket, float sinkTime, float depth)
	{
		sinking = true;
		mPocket = pocket;
		rigidbody.velocity = Vector3.zero;
		transform.position = pocket.transform.position - new Vector3(0f, depth, 0f);
		Invoke("FinishSinking", sinkTime);
	}

	void FinishSinking()
	{
		sinking = false;
		sunk = true;
		Sunk(this, mPocket);
	}
}
