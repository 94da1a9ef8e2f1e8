/// <summary>
/// The direction of a screen fade.
/// </summary>
public enum Fade
{
	In,
	Out
}
