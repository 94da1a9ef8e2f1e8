using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

/*
 * class DynamicContentDownloader (the downloads and the parsed definitions)
 */
public partial class DynamicContentDownloader
{
	public static class DynamicContent
	{
		public static class Xml
		{
			public static FlatXmlParser.Element Root;
			public static string Links;
		}

		// The registered texture objects take the definition's link; the frames objects start
		// cycling the frames that they hold.
		public static void Apply()
		{
			if (DynamicTexturesHash != null && Xml.Root != null)
			{
				foreach (DynamicTextureContent content in DynamicTexturesHash.Values)
				{
					content.urlLink = Xml.Links;
					content.hasNewContent = true;
				}
			}
			if (DynamicFramesHash != null)
			{
				foreach (DynamicFramesContent content in DynamicFramesHash.Values)
					for (int i = 0; i < content.frames.Length; i++)
						if (content.frames[i] != null)
							content.ApplyTexture(i, content.frames[i]);
			}
		}
	}

	public static class NewsFeed
	{
		public static class Xml
		{
			public static FlatXmlParser.Element Root;
			public static string Links;
		}

		// The scene has a news feed HUD to show the feed on.
		public static bool Exists
		{
			get { return NewsFeedHUD.NewsFeedInstance != null; }
		}

		public static void Hide()
		{
			if (Exists)
				NewsFeedHUD.NewsFeedInstance.HideFeed(NewsFeedHUD.ReasonOnHide.Closed);
		}
	}

	// The file name at the end of the url, before any query.
	private static string StripFilenameFromUrl(string url)
	{
		return Regex.Match(url, regFilenameInUrl).Value;
	}

	// Whether the file was saved in the folder under persistentDataPath on that day of the year.
	private bool DoesPersistentDataFileExist(string folderName, string fileName, string extension, int dayOfYear)
	{
		string path = Application.persistentDataPath + "/" + folderName + "/" + fileName + extension;
		return File.Exists(path) && File.GetLastWriteTime(path).DayOfYear == dayOfYear;
	}

	private IEnumerator WWWCoroutine(string url, Action<WWW> failureCallback, Action<WWW> successCallback)
	{
		WWW web = new WWW(url);
		yield return web;
		if (string.IsNullOrEmpty(web.error))
			successCallback(web);
		else
		{
			Debug.LogWarning("Download failed: " + url + ": " + web.error);
			failureCallback(web);
		}
	}

	// The content and news feed definitions fetched into their folders, then applied as Init
	// applies them; the feed's list is read anew.
	private IEnumerator DownloadDefinitions()
	{
		Action<WWW> failed = (web) => { };
		yield return StartCoroutine(WWWCoroutine(DynamincNewsFeedTypes.Instance.dynamicContentLink, failed, (web) =>
		{
			contentXmlDoc = Encoding.UTF8.GetString(web.bytes);
			SaveDefinition(DynamicContentFolderName, "dynamic_content.xml", web.bytes);
		}));
		yield return StartCoroutine(WWWCoroutine(DynamincNewsFeedTypes.Instance.newsFeedLink, failed, (web) =>
		{
			newsFeedXmlDoc = Encoding.UTF8.GetString(web.bytes);
			SaveDefinition(NewsFeedFolderName, "newsfeed.xml", web.bytes);
		}));
		NewsFeedManager.ClearList();
		Init();
	}

	private void SaveDefinition(string directoryName, string fileName, byte[] data)
	{
		G.CreateDirectory(Application.persistentDataPath + "/" + directoryName, directoryName);
		G.SaveFile(Application.persistentDataPath + "/" + directoryName + "/" + fileName, data);
	}
}
