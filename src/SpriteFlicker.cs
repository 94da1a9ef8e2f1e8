using UnityEngine;

public class SpriteFlicker : MonoBehaviour {
	
	public bool flickerAlpha;
	
	private float flickerAmount;
	private float timer;
	private float timerNextFlicker;
	private float recoverTime;
	// Use this for initialization
	void Awake () {
		// Without a recover time the first due flicker would be restored before it shows.
		timer = 0.0f;
		timerNextFlicker = 1.0f + Random.Range(0,5);
		recoverTime = flickerAlpha ? 0.02f : 0.0275f;
	}
	
	private void Flicker() {
		// Flicker
		if(flickerAlpha){
			Color newColor = renderer.material.color;
			newColor.a = 0.0f;
			renderer.material.color = newColor;
			recoverTime = 0.02f;
		} else {
			transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
			recoverTime = 0.0275f;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Handle flicker timer
		timer += Time.deltaTime;
		
		// Once the wait elapses the sprite stays hidden for recoverTime, then is restored and a
		// new wait is drawn.
		if(timer >= timerNextFlicker) {
			if(timer >= timerNextFlicker + recoverTime) {
				// reset flickering object
				if(flickerAlpha) {
					Color resetColor = gameObject.renderer.material.color;
					resetColor.a = 1.0f;
					gameObject.renderer.material.color = resetColor;
				} else {
					gameObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				}

				// Restart flickering
				timer = 0.0f;
				// The integer overload of Random.Range excludes 5, so the next flicker comes after
				// 1 to 5 whole seconds.
				timerNextFlicker = 1.0f + Random.Range(0,5);
			} else {
				Flicker();			
			}
		}
	}
}
