using UnityEngine;

public class SkeeBall : MonoBehaviour {

	private const int startingNumberOfBalls = 9;
	
	public float resetTime;
	public AudioClip HitAudioClip;
	public AudioClip Score10Clip;
	public AudioClip Score20Clip;
	public AudioClip Score30Clip;
	public AudioClip Score40Clip;
	public AudioClip Score50Clip;
	public AudioClip Score100Clip;
	public float gravityCoeffecient;
	public float gravityWaitTime;
	public float gravityIncrement;
	public float velocityReduction;
	public float popCoeffecient;
	
	private bool hasScored = false;
	
    // Use this for initialization
    void Start () {
	}

	// Skeeball parent game
	public SkeeBallMiniGame GameOwner { get; set; }
	
	/// <summary>
	/// Collisions with an object named like GameOwner end the ball at once instead of waiting for
	/// the kill timer.
	/// </summary>
	void OnCollisionEnter(Collision collision) {
		// If the collision was on the sensor, just return
		if(collision.gameObject.name == "sensor") {
			return;
		} 
		
		// A shadow collision will kill the skeeball
		if(collision.gameObject.name == GameOwner.name) {
			KillBall();
			return;
		}
		
		// Play sound effect
		audio.PlayOneShot(HitAudioClip);
	}
	
	void FixedUpdate() {
		Vector3 myVelocity = rigidbody.velocity;
		
		// Velocity clamps
		if(myVelocity.y < -20.0f) {
			// Caps downward speed at 20 units per second, applied again every physics step.
			myVelocity.y = -20.0f;
		}
		
		// Apply force to speed up ball after it has hit the wall and if it hasn't
		// entered a bucket
		if(!hasScored) {
			if(myVelocity.y < 0) {
				// Pushes upward by gravityCoeffecient times the ball's weight while it falls, so a
				// coefficient of 1 cancels gravity and anything below 1 only slows the fall.
				Vector3 forceToApply = new Vector3(0.0f,(rigidbody.mass * Physics.gravity.magnitude),0.0f) * gravityCoeffecient;
				rigidbody.AddForce(forceToApply);
			}	
		} else {
			// Pull ball into middle of bucket
			if(myVelocity.x < -0.1f) {
				myVelocity.x = -0.1f;
			}
		}
		
		rigidbody.velocity = myVelocity;
	}

	void OnTriggerEnter(Collider other) {
		if(!hasScored) {
			if(other.gameObject.name == "CORE") {
				// Play score audio clip
				int score = int.Parse(other.gameObject.renderer.sharedMaterial.name);
				PlayScoreAudioClip(score);
					
				GameOwner.CurrentScore += score; 
				// Set before the kill timer so later trigger enters and stays in any bucket add no
				// further points.
				hasScored = true;
				
				ActivateKillTimer();
                AnalyticsUtils.ReportEventWithMap( AnalyticsUtils.kMachineGameScore, AnalyticsUtils.DictionaryFromObjects(
                    new object[] {
                        AnalyticsUtils.kMachineGameName, GameOwner.galagaEmulator.galagaGame,
                        AnalyticsUtils.kMachineScore, score,
                        AnalyticsUtils.kMachineProgress, GameOwner.NumBallsLeft
                    }));
			}
		}
	}
	
	/// <summary>
	/// Scores other than 10, 20, 30, 40, 50 or 100 still count but play no clip.
	/// </summary>
	private void PlayScoreAudioClip(int score) {
		if(score == 10) {
			audio.PlayOneShot(Score10Clip);
		} else if(score == 20) {
			audio.PlayOneShot(Score20Clip);
		} else if(score == 30) {
			audio.PlayOneShot(Score30Clip);
		} else if(score == 40) {
			audio.PlayOneShot(Score40Clip);
		} else if(score == 50) {
			audio.PlayOneShot(Score50Clip);
		} else if(score == 100) {
			audio.PlayOneShot(Score100Clip);
		}
		
	}
	
	void OnTriggerStay(Collider other) {
		if(!hasScored) {
			if(other.gameObject.name == "CORE") {
				// Pull ball into middle of bucket
				Vector3 forceToApply = new Vector3(-rigidbody.mass * Physics.gravity.magnitude * 1.0f,0.0f,0.0f);
				rigidbody.AddForce(forceToApply);
				
				forceToApply = new Vector3(0.0f,(rigidbody.mass * Physics.gravity.magnitude),0.0f) * gravityCoeffecient;
				rigidbody.AddForce(forceToApply);
			}
		}
	}
	
	public void ActivateKillTimer() {
		Invoke("KillBall", resetTime);
	}
	
	/// <summary>
	/// Reports to GameOwner before destroying, so the ball counter updates even as this object goes
	/// away.
	/// </summary>
	public void KillBall() {
		
		GameOwner.ReportBallDestroyed();
		
		// destroy gui element
		Destroy(this.gameObject);
	}
}
