/*
 * Applies content definitions saved in the app's persistent data folder to scene objects, and
 * supplies news-feed images. DynamicTextureContent and DynamicFramesContent components register
 * themselves by GameObject name in two static maps. Init reads dynamic_content.xml and, for every
 * name under its caption node, loads textures from Resources and passes them to the matching
 * registered objects, so registration must come before Init. Init then runs DynamicContent.Apply
 * and, when NewsFeed.Exists, turns newsfeed.xml into NewsFeedDef entries in NewsFeedManager.
 * FetchTexturesForNewsFeed later loads or downloads an entry's portrait and landscape images and
 * hands both to a callback.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/* 
 * class DynamicContentDownloader
 * ---------------------------------
 * Handles find in scene and replacing of the objects with DynamicTextureContent.cs script
 * With the newly downloading texture definitions, using Unity`s Resources.Load into Dictionary
 */
public partial class DynamicContentDownloader : MonoBehaviour
{	
	// Regex rules 
	private const string regFilenameInUrl       = @"[\w_.-]*?(?=\?)|[\w_.-]*$";
	private const string regXmlProperties 		= @"[a-zA-Z]+\s*=""[^""]*""";
	private const string regXmlPropertiesPair 	= @"([a-zA-Z]+\s*|""[^""]*"")";
	
	// Names for new downloaded to persistent path content (like folder  with  another saved content)
	private const string DynamicContentFolderName = "DynamicContent";
	private const string NewsFeedFolderName = "NewsFeed";
	
	private Texture2D errorTexture;
	
	// Dictionaries with additional downloaded Materials (xml with definitions)
	private static Dictionary<string, DynamicTextureContent> DynamicTexturesHash { get; set; }
	/// <summary>
	/// Both maps are keyed by GameObject name and are created on the first Register of their kind,
	/// so each stays null until such an object registers; the parsing code checks for null before
	/// reading them.
	/// </summary>
	private static Dictionary<string, DynamicFramesContent>  DynamicFramesHash   { get; set; }
	
	private string contentXmlDoc;
	private string newsFeedXmlDoc;
	
	// class Registration
	
	public static void Register(string key, DynamicTextureContent val)
	{
		// An object registering under a name already present replaces the earlier one, so only the
		// last object registered under a name receives content.
		if (DynamicTexturesHash == null) DynamicTexturesHash = new Dictionary<string,DynamicTextureContent>();		
		DynamicTexturesHash[key] = val;
	}
	
	public static void Register(string key, DynamicFramesContent val)
	{
		if (DynamicFramesHash == null) DynamicFramesHash = new Dictionary<string,DynamicFramesContent>();
		DynamicFramesHash[key] = val;
	}
	
	
	/*
	 * Init ()
	 * ------------------------------------
	 * Initialization
	 * parse and apply the stored content definition xml
	 */
	public void Init()
	{
		InitDynamicContent();
	}
	
	/// <summary>
	/// Works only from the file already on disk; the log line reports the link, but nothing is
	/// fetched here. Parsing happens only when the file exists, while DynamicContent.Apply runs
	/// either way.
	/// </summary>
	private void InitDynamicContent()
	{
		Debug.Log("Downloading dynamic content definition: "+DynamincNewsFeedTypes.Instance.moreWbLink);		
		
		string directoryName = DynamicContentFolderName;
		
		if (File.Exists(Application.persistentDataPath + "/" + directoryName + "/" + "dynamic_content.xml"))
		{					
			DynamicContent.Xml.Root = FlatXmlParser.Parse(File.ReadAllText(Application.persistentDataPath + "/" + directoryName + "/" + "dynamic_content.xml"));
			DynamicContent.Xml.Links = DynamincNewsFeedTypes.Instance.moreWbLink;		
			XmlDynamicTextureContent(DynamicContent.Xml.Root);
		}
		
		DynamicContent.Apply();
				
		if (NewsFeed.Exists)
			InitNewsFeedContent();
	}
		
	private void InitNewsFeedContent()
	{
		Debug.Log("Downloading dynamic content definition: "+DynamincNewsFeedTypes.Instance.newsFeedLink);
		
		string directoryName = NewsFeedFolderName;
		
		if (File.Exists(Application.persistentDataPath + "/" + directoryName + "/" + "newsfeed.xml"))
		{
			NewsFeed.Xml.Root = FlatXmlParser.Parse(File.ReadAllText(Application.persistentDataPath + "/" + directoryName + "/" + "newsfeed.xml"));
			NewsFeed.Xml.Links = DynamincNewsFeedTypes.Instance.newsFeedLink;
			// Each call appends the parsed entries through NewsFeedManager.Add, which never checks
			// for duplicates, so reading the file twice without NewsFeedManager.ClearList lists
			// every entry twice.
			XmlNewsFeedContent(NewsFeed.Xml.Root);
		}
	}
	
	
	/*
	 * Refresh ()
	 * ------------------------------------
	 * Refresh dynamic content
	 */
	public void Refresh()
	{	
		// only download if we are on WiFi
		if (WiFiUtility.IsNotOnWiFi) {
			Debug.Log ("Not downloading dynamic content. Not on WiFi.");
			return;
		}
		// The coroutine belongs to this component, so it ends if this object is destroyed or its
		// GameObject is deactivated.
		StartCoroutine(DownloadDefinitions());
	}
	
	/*
	 * Cleanup()
	 * ------------------------------------	 
	 * Cleaning method	 - remove all downloaded Texture content
	 */
	public void Cleanup()
	{
		// clean texture dictionary
		CleanupDynamicContent();		
	}
		
	/// <summary>
	/// Deletes the whole DynamicContent folder recursively, dynamic_content.xml included, so a
	/// later Init finds no file and skips parsing until the folder is filled again.
	/// </summary>
	private void CleanupDynamicContent()
	{
		string directoryName = DynamicContentFolderName;
		
		string dirPath = Application.persistentDataPath + "/" + directoryName + "/";		
		// texture
		if ( Directory.Exists(dirPath) )
		{
			Directory.Delete(dirPath, true);
		}
	}
	
	private void CleanupNewsFeed()
	{
		NewsFeed.Hide();
		
		string directoryName = NewsFeedFolderName;	
		
		string dirPath = Application.persistentDataPath + "/" + directoryName + "/";
		Debug.Log("cleaning up newsFeedContent folder:"+dirPath);
		
		
		if (Directory.Exists(dirPath))	
		{	
			Directory.Delete(dirPath, true);
		}
	}
	
	/*
	 * OnDestroy() {
	 * -------------------------
	 * Cleaning unmanaged resources before unloading 
	 */
	void OnDestroy()
	{		
		// Only the DynamicContent folder is removed here; cached news-feed images stay on disk.
		Cleanup();		
	}
	
	// downloaded Xml Definitions parsing methods
	private void XmlDynamicTextureContent(FlatXmlParser.Element root)
	{
		// Returns without logging, and a missing caption node likewise leaves every registered
		// object unchanged.
		if (root == null)
		{
			return;	
		}
		
		// could be set from code			
		int childCount = 0;
		if (root.getChild("caption") == null) return;
		
		childCount = root.getChild("caption").getChildCount();
				
		for (int i=0; i<childCount; i++)
		{				
			string contentName = root.getChild("caption").getChildName(i);
			Texture2D theTexture = (Texture2D)Resources.Load("dynamicTextures/"+contentName);					
												
			// A name can be registered in both maps; the two checks are separate, so such a name
			// gets its single texture and also its frame settings.
			if (DynamicTexturesHash != null && DynamicTexturesHash.ContainsKey(contentName))
			{				
				ApplyTextureContentFor(contentName, theTexture);				
			}
						
			if (DynamicFramesHash != null && DynamicFramesHash.ContainsKey(contentName))
			{
				// New settings keep urlSources null, so ApplySettings leaves the frames array
				// length as it is and only takes frameRate, which stays 0.20 unless a default
				// property sets it.
				DynamicFramesContent.Settings framesSettings = new DynamicFramesContent.Settings();
				
				//frames node definition
				if (root.getChild("caption").getChildArray(i) == null) continue;
				
				int framesWordCount = root.getChild("caption").getChildArray(i).getPropertyCount();
				
				for (int u=0; u<framesWordCount; u++)
				{
					string label = root.getChild("caption").getChildArray(i)[u].getName();	
					if (label == "frame") // downloading in run-time
					{
						continue; 
					}
					
					// Frame textures sit in a subfolder named after the content; for example,
					// content clock with label frame2 loads dynamicTextures/clock/frame2.
					string framePath = "dynamicTextures/" + contentName + "/" + label;
					theTexture = (Texture2D)Resources.Load(framePath);					
					
					// A loaded texture's label must be five characters followed by an index:
					// frame2 gives Substring(5) = 2 and is stored at frames[2]. A non-numeric tail
					// makes int.Parse throw, and so does an index past the array end; either
					// exception leaves this loop.
					if (theTexture != null) // label = frame0:[int]
						DynamicFramesHash[contentName].frames[int.Parse(label.Substring(5))] = theTexture;
					else if (label == "default")
					{
						// Invariant culture makes a value such as 0.5 parse as one half even where
						// the device locale uses a comma as the decimal separator.
						framesSettings.frameRate = float.Parse( root.getChild("caption").getChildArray(i)[u].getValue(), System.Globalization.CultureInfo.InvariantCulture );
					}
					else if (label == "index") 
					{
					}
					else
						Debug.LogWarning("Existing texture for -:"+contentName);
					
				}	
				
				DynamicFramesHash[contentName].ApplySettings(framesSettings);
			}
		}
	}
	
	private static Dictionary<string, int> dictionaryDownloadProgress = new Dictionary<string, int>();
	
	
	private void XmlDynamicFramesContent(FlatXmlParser.Element root)
	{
		
		
	}
			
	private void XmlMoreWbContent(FlatXmlParser.Element root)
	{
		if (root == null)
		{
			Debug.LogError("More WB link xml: element root equals null");	
			return;
		}
		
		int childCount = root.getChild("css").getChildCount();
		
		for (int i=0; i<childCount; i++)
		{
			if (root.getChild("css").getChildName(i) == "moreUrl")
			{
				break;
			}
		}
	}
	
	private void XmlNewsFeedContent(FlatXmlParser.Element root)
	{
		if (root == null)
		{
			Debug.LogError("Content xml: element root equals null");	
			return;
		}
			
		if (root.getChild("newsfeed") == null)
		{
			Debug.LogError("Content xml: element newsfeed equals null");	
			return;
		}
		
		 
		int childCount = root.getChild("newsfeed").getChildCount();
		
		for (int i=0; i<childCount; i++)
		{
			// Only the first element of each child's array is read; any further elements under the
			// same child are ignored.
			FlatXmlParser.Element element = root.getChild("newsfeed").getChildArray(i)[0];
			NewsFeedDef def = new NewsFeedDef();
			def.tag = element.getAttribute("tag");
			def.imagePortraitUrl = element.getAttribute("imagePortrait");
			def.imageLandscapeUrl = element.getAttribute("imageLandscape");
			def.imageRetinaPortraitUrl = element.getAttribute("imageRetinaPortrait");
			def.imageRetinaLandscapeUrl = element.getAttribute("imageRetinaLandscape");
			def.urlLink = element.getAttribute("urlLink");
			def.showStartup = FrequencyEnumExtension.FromString( element.getAttribute("showStartup") );
			def.showMultiTask = FrequencyEnumExtension.FromString( element.getAttribute("showMultiTask") );
			def.showInterstitial = FrequencyEnumExtension.FromString( element.getAttribute("showInterstitial") );
			NewsFeedManager.Add(def);
		}
	}
	
	
	/// <summary>
	/// Of the text node's children, only default and title are used. Default's day1, day3 and day7
	/// properties replace the matching streak texts in G, and its own value becomes the body text.
	/// Title's value becomes the action text.
	/// </summary>
	private void XmlLocalNotificationsContent(FlatXmlParser.Element root)
	{		
		if (root == null)
		{
			Debug.LogError("Texture xml: element root equals null");	
			return;
		}
					
		int childCount = root.getChild("text").getChildCount();
	
		//Different string settings for NotificationText
		for (int i=0; i<childCount; i++)
		{				
			string contentName = root.getChild("text").getChildName(i);
											
			if (contentName == "default" || contentName == "title")
			{			
				if (contentName == "default")
				{	
					for (int uc=0; uc < root.getChild("text").getChildArray(i)[0].getPropertyCount();uc++)
					{
						switch ( root.getChild("text").getChildArray(i)[0].getProperties(uc) )
						{
							case "day1":
								G.daysPastText1 = root.getChild("text").getChild(contentName).getChild("day1").getValue();
								break;
							case "day3":
								G.daysPastText3 = root.getChild("text").getChild(contentName).getChild("day3").getValue();
								break;
							case "day7":
								G.daysPastText7 = root.getChild("text").getChild(contentName).getChild("day7").getValue();
								break;
						}
					}					
					G.genericNotificationBodyText = root.getChild("text").getChild(contentName).getValue();					
				}
				else if (contentName == "title")
				{
					G.genericNotificationActionText = root.getChild("text").getChild(contentName).getValue();
				}
			}			
		}		
	}
	
	/// <summary>
	/// Callers check that DynamicTexturesHash is non-null first. A missing texture logs a warning
	/// for every name except repeatModeTexture, which is passed over without a message.
	/// </summary>
	private void ApplyTextureContentFor (string contentName, Texture2D theTexture)
	{				
		if (theTexture != null)
		{
			DynamicTextureContent value = null;
            if (DynamicTexturesHash.TryGetValue(contentName, out value))
			DynamicTexturesHash[contentName].ApplyContent(theTexture);							
		}
		else
			if (contentName != "repeatModeTexture")
				Debug.LogWarning(contentName + "- texture not found in 'resources/xxx/' folder");
	}
	
	/// <summary>
	/// A null or empty portrait URL calls back at once with two null textures and never tries the
	/// landscape image. Otherwise the callback runs later, when the coroutine ends.
	/// </summary>
	public void FetchTexturesForNewsFeed(NewsFeedDef def, NewsFeedPhase phase, Action<Texture2D,Texture2D, NewsFeedDef,NewsFeedPhase> callback)
	{
		Debug.Log ("FetchTexturesForNewsFeed()");
		
		if (string.IsNullOrEmpty(def.imagePortraitUrl))
		{
			callback (null, null, def, phase);
			return;
		}
		
		StartCoroutine(this.FetchNewsFeedTexturesCoroutine(def,phase, callback));	
	}
		
	/// <summary>
	/// Portrait and landscape are handled one after the other. The callback runs once with whatever
	/// each step produced, null for a failed download.
	/// </summary>
	private IEnumerator FetchNewsFeedTexturesCoroutine(NewsFeedDef def, NewsFeedPhase phase, Action<Texture2D,Texture2D, NewsFeedDef,NewsFeedPhase> callback)
	{
		string portraitUrl = "";
		string landscapeUrl = "";
		
		Texture2D portraitTexture = null;
		Texture2D landscapeTexture = null;
		
		// Fetch the TEXTURES
		// download the original images unless we're on highest resolution retina display, 
		// then download the retina images (if present in the NewsFeedDef);
				
		// Download portrait
		
		portraitUrl = def.imagePortraitUrl;
		
		// The retina URL replaces the normal one only on Retina resolution and only when it is
		// set; the file check and the cache path below both use the chosen URL's filename.
		if (ImageAssets.RetinaResolutionType == RetinaResolutionType.Retina && string.IsNullOrEmpty(def.imageRetinaPortraitUrl) == false)
			portraitUrl = def.imageRetinaPortraitUrl;
														
		// The download runs only when the check reports no file. Otherwise the file saved today is
		// loaded into a new texture.
		if (DoesPersistentDataFileExist(NewsFeedFolderName,StripFilenameFromUrl(portraitUrl),"",DateTime.Now.DayOfYear) == false)
		{
			Action<WWW> failureCallback = (web) => 
			{ 
				Debug.Log ("portrait failure");
				portraitTexture = null;
			};
			
			Action<WWW> successCallback = (web) => 
			{				
				Debug.Log("portrait success");
				portraitTexture = web.texture;	
			};
			
			// Yielding the nested coroutine waits until the success or failure callback has set
			// portraitTexture, and only then does the landscape step start.
			yield return StartCoroutine(WWWCoroutine(portraitUrl,failureCallback,successCallback));
		}
		
		else
		{
			// The 400 by 240 size is only a starting size, because LoadImage resizes the texture
			// to the dimensions of the stored image.
			portraitTexture = new Texture2D(400, 240);
			portraitTexture.LoadImage(File.ReadAllBytes(Application.persistentDataPath + "/" + NewsFeedFolderName + "/" + StripFilenameFromUrl(portraitUrl)));
		}
				
	    // Download landscape	
		landscapeUrl = def.imageLandscapeUrl;
		if (ImageAssets.RetinaResolutionType == RetinaResolutionType.Retina && string.IsNullOrEmpty(def.imageRetinaLandscapeUrl) == false)
			landscapeUrl = def.imageRetinaLandscapeUrl;
		
		if (DoesPersistentDataFileExist(NewsFeedFolderName,StripFilenameFromUrl(landscapeUrl),"",DateTime.Now.DayOfYear) == false)
		{
			Action<WWW> failureCallback = (web) => 
			{ 
				landscapeTexture = null;
			};
			
			Action<WWW> successCallback = (web) => 
			{				
				landscapeTexture = web.texture;	
			};
			
			yield return StartCoroutine(WWWCoroutine(landscapeUrl,failureCallback,successCallback));
		}		
		else
		{
			landscapeTexture = new Texture2D(640, 388);
			landscapeTexture.LoadImage(File.ReadAllBytes(Application.persistentDataPath + "/" + NewsFeedFolderName + "/" + StripFilenameFromUrl(landscapeUrl)));
		}
		
		
		
		// --------------------------
		// return both to newsFeedContent and let it do it's thing
		// now that it has the portait and landscape textures
		callback(portraitTexture,landscapeTexture, def, phase);
		yield break;
	}	
}
