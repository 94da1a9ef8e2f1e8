using UnityEngine;

/// <summary>
/// The news feed's HUD on the GUI camera: the fullscreen image, the close button and the tap icon.
/// </summary>
public class NewsFeedHUD : MonoBehaviour
{
	public enum ReasonOnHide
	{
		Break,
		Closed
	}

	public GameObject fullscreen;
	public GameObject close;
	public GameObject newsFeedTapIcon;

	public static NewsFeedHUD NewsFeedInstance { get; private set; }

	public void HideFeed(ReasonOnHide reason)
	{
	}
}
