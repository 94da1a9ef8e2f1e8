/*
 * Holds one news-feed entry as read from the feed XML: its tag, image URLs for normal and retina
 * screens, its link, and how often each phase may show it.
 */
using UnityEngine;

public class NewsFeedDef
{
	public string tag;
	public string imagePortraitUrl;
	public string imageLandscapeUrl;
	public string imageRetinaPortraitUrl;
	public string imageRetinaLandscapeUrl;
	public string urlLink;
	public FrequencyEnum showStartup;
	public FrequencyEnum showMultiTask;
	public FrequencyEnum showInterstitial;
	public string imagePortraitFilePath;
	public string imageLandscapeFilePath;
	public string imagePortraitFileUri;
	public string imageLandscapeFileUri;
}
