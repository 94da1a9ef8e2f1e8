using UnityEngine;

/// <summary>
/// A fade that runs from a delay over a duration, by the game's time from when it is added.
/// </summary>
public class Interpolation
{
	public float delay;
	public float duration;
	public Fade fade;
	public float startTime;

	public Interpolation(float delay, float duration, Fade fade)
	{
		this.delay = delay;
		this.duration = duration;
		this.fade = fade;
	}

	/// <summary>
	/// How far the fade has come: a fade in rises from 0 to 1, a fade out falls from 1 to 0.
	/// </summary>
	public float Value
	{
		get
		{
			float t = Mathf.Clamp01((Time.time - startTime - delay) / duration);
			return fade == Fade.In ? t : 1f - t;
		}
	}

	public bool Finished
	{
		get { return Time.time >= startTime + delay + duration; }
	}
}
