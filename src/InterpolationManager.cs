using System.Collections.Generic;

/// <summary>
/// Runs the interpolations added to it.
/// </summary>
public class InterpolationManager
{
	private static InterpolationManager msInstance = new InterpolationManager();

	public static InterpolationManager Instance { get { return msInstance; } }

	public void AddInterpolation(Interpolation interpolation)
	{
	}
}
