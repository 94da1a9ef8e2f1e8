using UnityEngine;

/// <summary>
/// Counts the distinct events the arcade reports.
/// </summary>
public class ArcadeEvents : MonoBehaviour
{
	public static ArcadeEvents instance;

	public void ReportDistinctEvent(InspectableObject reportBy, int maxEventCount = 1)
	{
	}
}
