using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the interpolations added to it, each from the time it was added until it has finished.
/// </summary>
public class InterpolationManager
{
	private static InterpolationManager msInstance = new InterpolationManager();

	public static InterpolationManager Instance { get { return msInstance; } }

	private List<Interpolation> mRunning = new List<Interpolation>();

	public List<Interpolation> Running
	{
		get
		{
			mRunning.RemoveAll(i => i.Finished);
			return mRunning;
		}
	}

	public void AddInterpolation(Interpolation interpolation)
	{
		interpolation.startTime = Time.time;
		Running.Add(interpolation);
	}
}
