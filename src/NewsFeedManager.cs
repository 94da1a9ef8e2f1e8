/*
 * Keeps the parsed news-feed entries and the flags that track feed display, and records when an
 * entry is shown. Add appends entries in parse order with no duplicate check and creates the list
 * on first use. NewsFeedShown stores the current time under the entry's tag and phase, and updates
 * the startup or multitask flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class NewsFeedManager
{
	public static List<NewsFeedDef> DataList { get; set; }
	private static List<Footprint> HistoryList { get; set; }
	
	public static bool CurrentlyShowingNewsFeed { get; set; }
	public static bool HasShownStartupNewsFeed { get; set; }
	public static bool SkipNextMultiTaskNewsFeed { get; set; }
	public static void SetSkipNextFeed () { SkipNextMultiTaskNewsFeed = true; }
	
	public static int IssueNumber { get; set; }
	
	private const string IssueNumberPrefKey = "NewsFeedIssueNumber";
	private const string HistoryPrefKey = "NewsFeedHistory";
	private const string allowNewsFeedPrefKey = "kAllowNewsFeeds";
	
	/// <summary>
	/// A view record for one tag. The setters below send a value to the field for the given phase
	/// and ignore any phase outside the three handled.
	/// </summary>
	public class Footprint
	{
		private static readonly string[] elemDelimiter = { "$" };
		private static readonly string[] pairDelimiter = { "|" };
		private static readonly string[] listDelimiter = { "%" };
		
		private static Dictionary<string,int> fields = 
			new Dictionary<string,int> 
				{	
					{ "tag" 					,0 },
					{ "timesViewedStartup"		,1 },	
					{ "timesViewedMultiTask"	,2 },
					{ "timesViewedInterstitial"	,3 },
					
					{ "lastViewedStartup"		,4 },
					{ "lastViewedMultiTask"		,5 },
					{ "lastViewedInterstitial"	,6 },
					
					{ "clicks"				,7 }
				};	
		
		public string tag;
		public int timesViewedStartup;
		public int timesViewedMultiTask;
		public int timesViewedInterstitial;
		public long lastViewedStartup;
		public long lastViewedMultiTask;
		public long lastViewedInterstitial;
		public int timesClicked;
		
		public void SetTimesViewed(NewsFeedPhase phase, int value)
		{
			switch (phase)
			{
			case NewsFeedPhase.Startup:
				timesViewedStartup = value;
				break;
			case NewsFeedPhase.MultiTask:
				timesViewedMultiTask = value;
				break;
			case NewsFeedPhase.Interstitial:
				timesViewedInterstitial = value;
				break;
			}
		}
		
		public void SetLastViewed(NewsFeedPhase phase, int value)
		{
			switch (phase)
			{
			case NewsFeedPhase.Startup:
				lastViewedStartup = value;
				break;
			case NewsFeedPhase.MultiTask:
				lastViewedMultiTask = value;
				break;
			case NewsFeedPhase.Interstitial:
				lastViewedInterstitial = value;
				break;
			}
		}
	}
	
	public static void ClearList()
	{
		if (DataList != null)
			DataList.Clear();
	}
	
	
	
	public static void Add(NewsFeedDef def)
	{
		if (DataList == null)
			DataList = new List<NewsFeedDef>();
		
		DataList.Add(def);
	}
	
	public static void ClearHistory()
	{
		HistoryList = new List<Footprint>();
	}
	
	public static void SaveHistory()
	{		
		PlayerPrefs.Save();
	}
	
	public static void CreateHistory()
	{
		HistoryList = new List<Footprint>();
	}
	
	public static void LoadHistory()
	{			
	}
	
	public static void NewsFeedShown(NewsFeedDef def ,NewsFeedPhase phase)
	{
		switch (phase)
		{
		case NewsFeedPhase.Startup:
			// Keys are the tag followed by the field name; for example, tag promo gives
			// promolastViewedStartup, which holds the local time in ticks of 100 nanoseconds.
			ArcadePlayerPrefs.SetLong(def.tag + "lastViewedStartup", DateTime.Now.Ticks);
			HasShownStartupNewsFeed = true;
			break;
		case NewsFeedPhase.MultiTask:
		
			ArcadePlayerPrefs.SetLong(def.tag + "lastViewedMultiTask", DateTime.Now.Ticks);
			// Showing a multitask feed clears any pending skip request set by SetSkipNextFeed.
			SkipNextMultiTaskNewsFeed = false;
			break;
		case NewsFeedPhase.Interstitial:
			ArcadePlayerPrefs.SetLong(def.tag + "lastViewedInterstitial", DateTime.Now.Ticks);
			break;
		}
		
		// This flag is cleared for every phase, including a phase that none of the cases match.
		NewsFeedManager.CurrentlyShowingNewsFeed = false;
	}
}
