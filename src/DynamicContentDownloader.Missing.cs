using UnityEngine;
using System;
using System.Collections;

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

		public static void Apply()
		{
		}
	}

	public static class NewsFeed
	{
		public static class Xml
		{
			public static FlatXmlParser.Element Root;
			public static string Links;
		}

		public static bool Exists
		{
			get { return false; }
		}

		public static void Hide()
		{
		}
	}

	private static string StripFilenameFromUrl(string url)
	{
		return url;
	}

	private bool DoesPersistentDataFileExist(string folderName, string fileName, string extension, int dayOfYear)
	{
		return false;
	}

	private IEnumerator WWWCoroutine(string url, Action<WWW> failureCallback, Action<WWW> successCallback)
	{
		yield break;
	}
}
