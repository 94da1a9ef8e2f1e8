using UnityEngine;
using System;

public struct CoreGameDef
{
    public readonly bool isCoreFree;
    public readonly bool isCorePaid;
    public readonly Type emulatorType;
    public readonly string sceneName;
    public readonly string friendlyName;
    public readonly string alertSoundFile;
    public string alertBodyText;
    public string alertActionText;

    public CoreGameDef (bool isCoreFree, bool isCorePaid, Type emulatorType, string sceneName, string friendlyName, string alertSoundFile, string alertBodyText, string alertActionText)
    {
        this.isCoreFree = isCoreFree;
        this.isCorePaid = isCorePaid;
        this.emulatorType = emulatorType;
        this.sceneName = sceneName;
        this.friendlyName = friendlyName;
        this.alertSoundFile = alertSoundFile;
        this.alertBodyText = alertBodyText;
        this.alertActionText = alertActionText;
    }
}

public static class G
{
	public enum DeviceType { iPhoneType, iPadType, iPhoneWideType, Unknown }
    
	public static readonly DeviceType editorDeviceType = DeviceType.iPhoneType; // iPhoneType OR iPadType
	public static readonly ScreenOrientation editorScreenOrientation = ScreenOrientation.LandscapeLeft;
	public static readonly DeviceOrientation editorDeviceOrientation = DeviceOrientation.LandscapeLeft;
	
    public static DeviceOrientation defaultDeviceOrientation = DeviceOrientation.Unknown; // right now this is only used by G.PlayClip and SpawningMachine, and will be removed.
    
    public const int targetFPS = 60; // 30; 
    public const AtomicPupButtonCorner atomicPupButtonCorner = AtomicPupButtonCorner.LOWER_LEFT;
    
    public static readonly bool IsPaidVersion = false;

    public static readonly bool UnlockAllGames = true;
    public static readonly bool PoolGivesTonsOfPoints = false;
    public static readonly bool EnableAnalyticDebugLogging = false;
    public static readonly bool UseDevProducts = false;

    private const string iTunesAppIdPaid = "YOUR_ITUNES_APP_ID_PAID";
    private const string iTunesAppIdFree = "YOUR_ITUNES_APP_ID_FREE";

    private const long PlaynomicsKeyPaid = 0L;
	private const long PlaynomicsKeyFree = 0L;

    private const string FlurryApiKeyDev = "YOUR_FLURRY_API_KEY_DEV";
    private const string FlurryApiKeyPaid = "YOUR_FLURRY_API_KEY_PAID";
    private const string FlurryApiKeyFree = "YOUR_FLURRY_API_KEY_FREE";

    private const int DefaultActiveMachineIndexPaid = 8;
    private const int DefaultActiveMachineIndexFree = 13;

    public const string genericNotificationSound = "";

    public static readonly string[] notificationElementNames;
    public static readonly string[] daysPastTextPropertyNames;
    public static readonly string[] localNotificationPropertyListNames;
    
    public static string genericNotificationBodyText = "You should be trying to break your best score! Care to double your score?";
    public static string genericNotificationActionText = "Double my score";
    public static string daysPastText1 = "Hey, you're back! You're up to {0} consecutive days in a row of playing the game. Care to come right back and break your high score?"; // max 255 characters w translation overhead
    public static string daysPastText3 = "Success! Your {0} day streak of playing is blowing us away and only a few people have been able to beat this feat! Care to try to top your best score today?"; // max 255 characters w translation overhead
    public static string daysPastText7 = "10/10! You are a certified superstar for playing this game {0} days in a row. We can't wait to see your next great score. Play us again today when you get a chance!"; // max 255 characters w translation overhead
    
    public const string RemoteUrlPaid = "http://www.content-host.example/remoteurl.xml";
    public const string RemoteUrlFree = "http://www.content-host.example/remoteurlfree.xml";
    
    public const string NewsFeedUrlPaid = "http://www.content-host.example/newsfeed.xml";
    public const string NewsFeedUrlFree = "http://www.content-host.example/newsfeedfree.xml";

    private static CoreGameDef[] coreGameDefs =
    {
        new CoreGameDef(true, false, typeof(Joust), "Joust", "Joust", genericNotificationSound, null, null),
        new CoreGameDef(true, false, typeof(Defender), "Defender", "Defender", genericNotificationSound, null, null),
        new CoreGameDef(true, false, typeof(Gauntlet), "Gauntlet", "Gauntlet", genericNotificationSound, null, null),
        new CoreGameDef(true, false, typeof(Gauntlet2), "Gauntlet2", "Gauntlet II", genericNotificationSound, null, null),
        new CoreGameDef(true, false, typeof(SpyHunter), "SpyHunter", "Spy Hunter", genericNotificationSound, null, null),
        new CoreGameDef(true, false, typeof(APB), "APB", "APB", genericNotificationSound, null, null),
        new CoreGameDef(true, false, typeof(ArchRivals), "ArchRivals", "Arch Rivals", genericNotificationSound, null, null),
        new CoreGameDef(true, false, typeof(Narc), "Narc", "NARC", genericNotificationSound, null, null),
        new CoreGameDef(true, false, typeof(Rampage), "Rampage", "Rampage", genericNotificationSound, null, null),
        new CoreGameDef(true, false, typeof(RBTapper), "RBTapper", "Tapper", genericNotificationSound, null, null),
    };

    // The definition of the game whose scene is named so; null where no game has that scene.
    public static CoreGameDef? GetCoreGameDef(string sceneName)
    {
        foreach (CoreGameDef def in coreGameDefs)
            if (def.sceneName == sceneName)
                return def;
        return null;
    }

    // Each game's GameName, as its emulator's constructor sets it.
    public static System.Collections.Generic.IEnumerable<string> GameNames()
    {
        foreach (CoreGameDef def in coreGameDefs)
        {
            string gameName = ((EmuGameBase)Activator.CreateInstance(def.emulatorType)).GameName;
            if (gameName != null)
                yield return gameName;
        }
    }
    
    public const string MoreWbDefaultUrlLink = "http://m.landing.example/iphone/iphone_landing2.ftl";

    private const string moreWbUrlLinkPrefKey = "URL_MoreWB";

    private static bool _iCadeHasBeenUsed;

    public static bool iCadeHasBeenUsed
    {
        set
        {
            _iCadeHasBeenUsed = value;
        }
    }
	
	public static void PlayClip(AudioClip clip)
	{
        #if UNITY_EDITOR
		switch (G.editorScreenOrientation)
		{
			case (ScreenOrientation.Portrait):
				MusicManager.instance.PlayOneShotTurnOffPrevious(clip, 0.5f, 0, false);
				break;
			case (ScreenOrientation.LandscapeLeft):
				MusicManager.instance.PlayOneShotTurnOffPrevious(clip, 0.5f, 0, false);
				break;
			case (ScreenOrientation.LandscapeRight):
				MusicManager.instance.PlayOneShotTurnOffPrevious(clip, 0.5f, 0, false);
				break;
		}
        #else
        switch (defaultDeviceOrientation)
		{
			case (DeviceOrientation.Portrait):
				MusicManager.instance.PlayOneShotTurnOffPrevious(clip, 0.5f, 0, false);
				break;
			case (DeviceOrientation.FaceDown):
				MusicManager.instance.PlayOneShotTurnOffPrevious(clip, 0.5f, 0, false);
				break;
			case (DeviceOrientation.FaceUp):
				MusicManager.instance.PlayOneShotTurnOffPrevious(clip, 0.5f, 0, false);
				break;
                case (DeviceOrientation.LandscapeLeft):
                    MusicManager.instance.PlayOneShotTurnOffPrevious(clip, 0.5f, 0, false);
				break;
			case (DeviceOrientation.LandscapeRight):
                    MusicManager.instance.PlayOneShotTurnOffPrevious(clip, 0.5f, 0, false);
				break;
            default:
				Debug.LogError ("Play Clip case missing.");
			break;
		};

        #endif
	}

	public static string MoreWbUrlLink
    {
        set
        {
			Action updateMoreWbUrlLinkType = ()=>
			{
				if (value != null && value != "")
				{
                    if ( value.IndexOf ("?") > -1)	value = value.Substring(0,value.IndexOf ("?"));
                    DynamincNewsFeedTypes.Instance.moreWbLink = value;
					
					Debug.Log ("MOREWB [Local] > " + value);
				}
			};
			MN_AmazonHelper.instance.DoesAmazonDevice(updateMoreWbUrlLinkType, updateMoreWbUrlLinkType);
        }
    }

    public static void ClearMoreWbUrlLink()
    {
			Debug.Log ("MOREWB > reset to default value as Url is empty");
			DynamincNewsFeedTypes.Instance.moreWbLink = MoreWbDefaultUrlLink;
    }
	
	public static void OpenURL (string urlLink, string commandSource)
	{
		Action openUrlLink = () =>
		{
			EasyTouchController.enable = false;
			Application.OpenURL(urlLink);
			Observer.FireEvent("OnPause");
			StoreKitCallerWithJSONFeedback.instance.trackStoreKitCallWithJSONFeedback(urlLink, "OpenURL");
			
			if (ArcadeCloudValues.kCanCollectAnalytics)
				Playnomics.GetInstance().trackEvent(PlaynomicsEvents.MeasureEngagement, "WBLinkInGame", commandSource, 0);	
		};
		
		if(PopupUI.instance)
			PopupUI.instance.ShowOKCancelPopup("", "", "", "", "", "", "", 0, openUrlLink, null, openUrlLink, null);
		else
			Debug.LogError ("CANNOT OPEN URL:"+urlLink);
	}
	
	public static void UpdateNotificationStrings ()
	{
		Debug.Log ("start UpdateNotificationStrings");
		// Load the new local notification strings
		TextAsset textAsset = Resources.Load("LocalNotificationStrings", typeof(TextAsset)) as TextAsset;
		Debug.Log ("after init local notification strings");
		FlatXmlParser.Element root = FlatXmlParser.Parse (textAsset.text);
		
		for (int i = 0; i < root.getChildCount(); i++)
		{
			FlatXmlParser.Element textViewElement = root.getChildArray()[i];
			
			switch( textViewElement.getAttribute("id") )
			{
				case ("Genetic_NotificationText_BodyText"):
					genericNotificationBodyText = textViewElement.getValue();
				break;
				case ("Genetic_NotificationText_ActionText"):
					genericNotificationActionText = textViewElement.getValue();
				break;
				case ("DaysPast_NotificationText_3Days"):
					daysPastText1 = textViewElement.getValue();
				break;
				case ("DaysPast_NotificationText_7Days"):
					daysPastText3 = textViewElement.getValue();
				break;
				case ("DaysPast_NotificationText_30Days"):
					daysPastText7 = textViewElement.getValue();
				break;
			}
		}
		Debug.Log ("end UpdateNotificationStrings");
	}
	
    public static void DeleteFile(string filepath)
    {
        try
        {
            if (System.IO.File.Exists(filepath))
            {
				System.IO.File.Delete(filepath);
                Debug.Log(string.Format("DELETED old file: {0}", filepath));
            }
        }
        catch (Exception e)
        {
            Debug.Log(string.Format("ERROR DELETING file: {0}; {1} ({2})", filepath, e.Message, e.GetType().ToString()));
        }
    }
    
    public static void SaveFile(string filepath, byte[] data)
    {
		try
		{
			System.IO.FileStream outStream = System.IO.File.Create(filepath);
			using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(outStream))
			{
				writer.Write(data);
			}
            Debug.Log(string.Format("SAVED new file: {0}", filepath));
		}
		catch (Exception e)
		{
			Debug.Log(string.Format("ERROR SAVING file: {0}; {1} ({2})", filepath, e.Message, e.GetType().ToString()));
		}
    }
    
    public static void DeleteAllInDirectory(string dirpath)
    {
        try
        {
            // delete on a directory that doesn't exist will throw an exception
            if (System.IO.Directory.Exists(dirpath) == false)
                return;

            System.IO.DirectoryInfo sounds = new System.IO.DirectoryInfo(dirpath);

            foreach (System.IO.FileInfo file in sounds.GetFiles())
            {
                file.Delete();
                Debug.Log(string.Format("cleanup removing file: {0}", file.FullName));
            }
        }
        catch (Exception e)
        {
            Debug.Log("DeleteAllInDirectory ERROR: " + e.Message + " (" + e.GetType().ToString() + ")");
        }
    }
    
    public static void CreateDirectory(string dirpath, string dirname)
    {
        try
        {
            if (System.IO.Directory.Exists(dirpath))
                return;

            System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(Application.persistentDataPath);

            System.IO.DirectoryInfo newDir = dir.CreateSubdirectory(dirname);

            Debug.Log(string.Format("Successfully CREATED Directory {0}", dirname));
        }
        catch (Exception e)
        {
            Debug.Log(string.Format("Error when trying to CREATE Directory {0}: Err: {1} METHOD: {2}", dirname, e.Message, e.GetType().ToString()));
        }
    }

    public static void ReportGameStartInArcadeScene(InspectableObject obj)
    {
		QUASANIXSkwirlRedeem.SkwirlEvent("PlayGameFromArcadeScene", PlayerHud.instance.myPlayer.gameObject); // Send aggregator
		
		if (ArcadeEvents.instance)
		{
			ArcadeEvents.instance.ReportDistinctEvent(reportBy: obj);
			ArcadeEvents.instance.ReportDistinctEvent(reportBy: obj, maxEventCount: ArcadeDataEventClient.KPlayMax);
			ArcadeEvents.instance.ReportDistinctEvent(reportBy: obj, maxEventCount: ArcadeDataEventClient.KPlay2Max);
		}
		else
			Debug.LogWarning("NO ARCADE EVENTS PRIOR SAVITAR LOADING");
		
        if (ArcadeCloudValues.kCanCollectAnalytics == false)
            return;
		
        string playnomicsEvent = PlaynomicsEvents.MeasureDepth + obj.myName;
        Playnomics.GetInstance().trackEvent(playnomicsEvent, "StartPlay_From_ArcadeScene", "Done", 0);
        Debug.Log(playnomicsEvent + " > " + "StartPlay_From_ArcadeScene");
    }
}
