/// <summary>
/// A fade that runs from a delay over a duration.
/// </summary>
public class Interpolation
{
	public float delay;
	public float duration;
	public Fade fade;

	public Interpolation(float delay, float duration, Fade fade)
	{
		this.delay = delay;
		this.duration = duration;
		this.fade = fade;
	}
}
