using UnityEngine;

/// <summary>
/// The news feed's HUD on the GUI camera: the fullscreen image, the close button and the tap icon.
/// The fullscreen image holds the feed's DynamicNewsFeedContent.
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

	void Awake()
	{
		NewsFeedInstance = this;
	}

	void OnEnable()
	{
		Observer.RegisterEvent("OnBack", OnBack, this);
	}

	void OnDisable()
	{
		Observer.RemoveEvent("OnBack", OnBack, this);
	}

	void OnBack()
	{
		HideFeed(ReasonOnHide.Closed);
	}

	// The feed comes up with its textures and definition.
	public void ShowFeed(Texture2D portraitTexture, Texture2D landscapeTexture, NewsFeedDef def, NewsFeedPhase phase)
	{
		fullscreen.SetActive(true);
		close.SetActive(true);
		newsFeedTapIcon.SetActive(true);
		DynamicNewsFeedContent content = fullscreen.GetComponent<DynamicNewsFeedContent>();
		content.ApplyContent(portraitTexture, landscapeTexture, def, phase);
		content.enabled = true;
		Debug.Log("News feed shown: " + def.tag);
	}

	public void HideFeed(ReasonOnHide reason)
	{
		fullscreen.GetComponent<DynamicNewsFeedContent>().enabled = false;
		fullscreen.SetActive(false);
		close.SetActive(false);
		newsFeedTapIcon.SetActive(false);
		NewsFeedManager.CurrentlyShowingNewsFeed = false;
		Debug.Log("News feed hidden: " + reason);
	}
}
