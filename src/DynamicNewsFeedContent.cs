/*
 * Shows one news-feed entry full screen on the HUD's fullscreen texture, and reacts to taps, back
 * presses and rotation while enabled. ApplyContent stores both textures and the entry, shows the
 * one that matches the screen shape and records the view through NewsFeedManager. Enabling
 * subscribes to Observer events, switches quality to retina resolution, counts a startup view and
 * sets Time.timeScale to 0; disabling undoes each of these and sets the time scale back to 1. When
 * the app pauses or loses focus, the feed is hidden on the next frame.
 */
using UnityEngine;

public class DynamicNewsFeedContent : MonoBehaviour 
{	
	private Texture2D portraitTexture;
	private Texture2D landscapeTexture;
	private Texture2D currentTexture;
	private NewsFeedDef def;
	private bool hasOpened;
	
	private bool nonUnityUIwasShowing;
	
	/// <summary>
	/// The def must be set here before the component is enabled, because OnEnable builds its
	/// counter key from def.tag.
	/// </summary>
	public void ApplyContent(Texture2D portraitTexture,Texture2D landscapeTexture, NewsFeedDef def, NewsFeedPhase phase)
	{
		this.portraitTexture = portraitTexture;
		this.landscapeTexture = landscapeTexture;
		this.def = def;
		Resize();
		
		NewsFeedManager.NewsFeedShown(def,phase);
		
		if (ArcadeCloudValues.kCanCollectAnalytics)
		{
			Flurry.LogEvent("NewsFeed- shown");
			ArcadePlayerPrefs.SetInt("Analytics NewsFeed phaseImeppression",ArcadePlayerPrefs.GetInt("Analytics NewsFeed phaseImeppression")+1);
		}
	}
	
	private bool wasTapped;
	
	private void Resize()
	{
		// Width over height picks the artwork: 1136 by 640 gives about 1.78, which is landscape; a
		// square screen gives exactly 1 and counts as portrait.
		float rotationSizeCoeff = (float)Screen.width / Screen.height;
		
		NewsFeedHUD hud = GameObject.Find("GUICamera").GetComponent<NewsFeedHUD>();
        // current orientation is landscape
		if (rotationSizeCoeff > 1) 
		{
		    // set resolution for landscape image
			currentTexture = landscapeTexture; 
		    // show the landscape artwork on the fullscreen texture
			hud.fullscreen.GetComponent<UITexture>().mainTexture = landscapeTexture;
		}
        // current orientation is portrait 
		else 
		{
			currentTexture = portraitTexture;
			hud.fullscreen.GetComponent<UITexture>().mainTexture = portraitTexture;
		}
	}
	
	private void ScreenRotation(ScreenOrientation newOrientation)
	{
		Resize();
	}
	
	private void OnTap()
	{
		// Nothing here clears wasTapped, so only the first tap on this instance opens anything.
		if (wasTapped)
			return;
		
		wasTapped = true;
		
		NewsFeedHUD hud = GameObject.Find("GUICamera").GetComponent<NewsFeedHUD>();
		
		hud.close.SetActive(false);
		hud.newsFeedTapIcon.SetActive(false);
		
		if (ArcadeCloudValues.kCanCollectAnalytics)
		{
			Flurry.LogEvent("NewsFeed urlLink clicked");			
			ArcadePlayerPrefs.SetInt("Analytics NewsFeed phaseClickLink",ArcadePlayerPrefs.GetInt("Analytics NewsFeed phaseClickLink")+1);
		}
		
		// Only tags other than pocket_pop and apple_market open urlLink; those two just log a
		// warning.
		switch(def.tag)
		{
			default:
				Debug.Log ("Opening link: " + def.urlLink);
				G.OpenURL(def.urlLink,this.GetType().ToString());
				break;
			case "pocket_pop":
				Debug.LogWarning("PocketPop not implemented");
				break;
			case "apple_market":
				Debug.LogWarning("APPLE MARKET not implemented");
				break;
		}	
	}
	
	private void OnBack()
	{
		NewsFeedHUD hud = GameObject.Find("GUICamera").GetComponent<NewsFeedHUD>();
		
		hud.close.SetActive(false);
		hud.newsFeedTapIcon.SetActive(false);
		
		if (ArcadeCloudValues.kCanCollectAnalytics)
		{
			Flurry.LogEvent("NewsFeed- closed");
			ArcadePlayerPrefs.SetInt("Analytics NewsFeed phaseExitFeed",ArcadePlayerPrefs.GetInt("Analytics NewsFeed phaseExitFeed")+1);
		}
	
		
	}
	
	private void OnEnable()
	{
		QualitySettingsManager.SetRetinaResolution();
		Observer.RegisterEvent("OnTap",OnTap,this);
		Observer.RegisterEvent("OnBack",OnBack,this);
		Observer.RegisterEvent("OrientationChange",ScreenRotation,this);
		
		ArcadePlayerPrefs.SetInt(def.tag+"timesViewedStartup", ( ArcadePlayerPrefs.HasKey(def.tag+"timesViewedStartup") ? ArcadePlayerPrefs.GetInt(def.tag+"timesViewedStartup") : 0 )+1);
		Time.timeScale = 0f;
	}
	
	private void OnDisable()
	{
		QualitySettingsManager.SetNormalResolution();
		Observer.RemoveEvent("OnTap",OnTap,this);
		Observer.RemoveEvent("OnBack",OnBack,this);
		Observer.RemoveEvent("OrientationChange",ScreenRotation,this);
		
		Time.timeScale = 1f;
	}
	
	// When the app pauses for any reason (inc. Claim XP scene), we close the newsfeed
	private void OnApplicationPause( bool onPause )
	{
		if (onPause)
		{
			// The hide is queued to run in the Update of a helper object under the GUI camera, not
			// inside this callback.
			ExternalActionOnUpdate.Create(ArcadeSceneController.Instance.GuiCamera,()=>{NewsFeedHUD.NewsFeedInstance.HideFeed(NewsFeedHUD.ReasonOnHide.Break);});
			Debug.Log("FEED::PAUSE");
		}
		else
		{
			Debug.Log("FEED::UNPAUSED");
		}
	}
	
	private void OnApplicationFocus(bool onFocus)
	{
		if (!onFocus)
		{
			ExternalActionOnUpdate.Create(ArcadeSceneController.Instance.GuiCamera,()=>{NewsFeedHUD.NewsFeedInstance.HideFeed(NewsFeedHUD.ReasonOnHide.Break);});
			Debug.Log("FEED::FOCUS");
		}
		else
		{
			Debug.Log("FEED::UNFOCUSED");
		}
	}	
}
