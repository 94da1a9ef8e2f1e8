using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The news feed, the dynamic content and the notification strings, against a content host on this
// machine.
public class NewsFeedContentTests
{
    const string Content = "<content><caption><arcade_poster/><arcade_tv><frame0/><frame1/><frame2/><frame3/><default>0.5</default></arcade_tv></caption></content>";

    static string Feed(string host, string tag, string frequency, bool portrait = true)
    {
        return "<feed><def tag=\"" + tag + "\" " + (portrait ? "imagePortrait=\"" + host + "p.png\" " : "") + "imageLandscape=\"" + host
            + "l.png\" urlLink=\"" + host + tag + ".html\" showStartup=\"" + frequency + "\"/></feed>";
    }

    static ContentServer Serve(string newsFeed)
    {
        ContentServer server = new ContentServer();
        server.files["newsfeedfree.xml"] = "<feeds><newsfeed>" + newsFeed + "</newsfeed></feeds>";
        server.files["remoteurlfree.xml"] = Content;
        server.files["p.png"] = server.files["l.png"] = "image";
        DynamincNewsFeedTypes.Instance.newsFeedLink = server.url + "newsfeedfree.xml";
        DynamincNewsFeedTypes.Instance.dynamicContentLink = server.url + "remoteurlfree.xml";
        return server;
    }

    // The arcade started as the app starts: no scene loaded before, the feed's list read anew.
    static ArcadeSceneController StartApp()
    {
        Engine.Reset();
        NewsFeedManager.ClearList();
        NewsFeedManager.HasShownStartupNewsFeed = NewsFeedManager.CurrentlyShowingNewsFeed = false;
        Engine.SceneBuilder = Scenes.Build;
        Application.LoadLevel("Arcade");
        Engine.RunFrames(10);
        return ArcadeSceneController.Instance;
    }

    static GameObject Fullscreen()
    {
        return NewsFeedHUD.NewsFeedInstance.fullscreen;
    }

    [Fact]
    public void TheDownloadedFeedShowsOnceOpensItsLinkAfterOKAndBackCloses()
    {
        Scene.Fresh();
        using (ContentServer server = Serve(Feed("", "never", "None") + Feed("", "promo", "Once")))
        {
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            server.files["newsfeedfree.xml"] = server.files["newsfeedfree.xml"].Replace("\"p.png", "\"" + server.url + "p.png").Replace("\"l.png", "\"" + server.url + "l.png");
            StartApp();
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "NewsFeed", "newsfeed.xml")));
            Assert.False(Fullscreen().activeSelf);

            StartApp();
            Assert.True(Fullscreen().activeSelf);
            DynamicNewsFeedContent content = Fullscreen().GetComponent<DynamicNewsFeedContent>();
            Assert.Equal("promo", Scene.Get<NewsFeedDef>(content, "def").tag);
            Assert.Equal("l", Scene.Get<Texture2D>(content, "currentTexture").name);
            Assert.Equal("l", Fullscreen().GetComponent<UITexture>().mainTexture.name);
            Assert.Equal(1, ArcadePlayerPrefs.GetInt("promotimesViewedStartup"));

            StringWriter log = new StringWriter();
            TextWriter stdout = Console.Out;
            Console.SetOut(log);
            Observer.FireEvent("OnTap");
            Assert.DoesNotContain("Application.OpenURL", log.ToString());
            PopupUI.instance.OnOK();
            Console.SetOut(stdout);
            Assert.Contains("Application.OpenURL: " + "promo.html", log.ToString().Replace(server.url, ""));
            Observer.FireEvent("OnBack");
            Assert.False(Fullscreen().activeSelf);
            Assert.Equal(1f, Time.timeScale);

            StartApp();
            Assert.False(Fullscreen().activeSelf);
        }
    }

    [Fact]
    public void RepeatShowsEachStartNoneNeverAndAFeedWithoutAPortraitFetchesNothing()
    {
        Scene.Fresh();
        NewsFeedManager.ClearList();
        NewsFeedDef none = new NewsFeedDef { tag = "none", imagePortraitUrl = "http://127.0.0.1:1/p.png", showStartup = FrequencyEnum.None };
        NewsFeedDef repeat = new NewsFeedDef { tag = "repeat", showStartup = FrequencyEnum.Repeat };
        StringWriter log = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(log);
        for (int start = 1; start <= 2; start++)
        {
            Engine.Reset();
            NewsFeedManager.HasShownStartupNewsFeed = NewsFeedManager.CurrentlyShowingNewsFeed = false;
            NewsFeedManager.Add(none);
            NewsFeedManager.Add(repeat);
            Engine.SceneBuilder = Scenes.Build;
            Application.LoadLevel("Arcade");
            Engine.RunFrame();
            Assert.True(Fullscreen().activeSelf);
            Assert.Equal("repeat", Scene.Get<NewsFeedDef>(Fullscreen().GetComponent<DynamicNewsFeedContent>(), "def").tag);
            Assert.Null(Fullscreen().GetComponent<UITexture>().mainTexture);
            Assert.Equal(start, ArcadePlayerPrefs.GetInt("repeattimesViewedStartup"));
            Assert.Equal(start, ArcadePlayerPrefs.GetInt("Analytics NewsFeed phaseImeppression"));
            Assert.False(ArcadePlayerPrefs.HasKey("nonetimesViewedStartup"));
            NewsFeedManager.ClearList();
        }
        Console.SetOut(stdout);
        Assert.Contains("Flurry: NewsFeed- shown", log.ToString());
        Assert.DoesNotContain("NewsFeed- closed", log.ToString());
        EasyTouchController.enable = true;
        G.OpenURL("http://127.0.0.1:1/cancelled", "test");
        PopupUI.instance.OnCancel();
        PopupUI.instance.OnOK();
        Assert.True(EasyTouchController.enable);
    }

    [Fact]
    public void TheContentDefinitionAppliesTexturesAndCyclingFramesAndCleanupRemovesIt()
    {
        Scene.Fresh();
        using (ContentServer server = Serve(""))
        {
            StartApp();
            Assert.False(Directory.Exists(Path.Combine(Application.persistentDataPath, "DynamicContent")));

            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            ArcadeSceneController arcade = StartApp();
            GameObject poster = GameObject.Find("arcade_poster");
            Assert.Equal("arcade_poster", poster.renderer.material.mainTexture.name);
            Assert.Equal(G.MoreWbDefaultUrlLink, poster.GetComponent<DynamicTextureContent>().urlLink);
            DynamicFramesContent tv = GameObject.Find("arcade_tv").GetComponent<DynamicFramesContent>();
            Assert.Equal(0.5f, tv.frameRate);
            Assert.Equal(new[] { "frame0", "frame1", "frame2", "frame3" }, Array.ConvertAll(tv.frames, f => f.name));
            // The frame shown follows the clock's seconds, so each wait lasts at most a second or so.
            DateTime until = DateTime.Now.AddSeconds(1.5);
            while (tv.renderer.material.mainTexture == null && DateTime.Now < until) Engine.RunFrame();
            Texture first = tv.renderer.material.mainTexture;
            Assert.Contains(first, tv.frames);
            until = DateTime.Now.AddSeconds(1.5);
            while (tv.renderer.material.mainTexture == first && DateTime.Now < until) Engine.RunFrame();
            Assert.Contains(tv.renderer.material.mainTexture, tv.frames);
            Assert.NotSame(first, tv.renderer.material.mainTexture);

            GameObject.Find("DynamicContentDownloader").GetComponent<DynamicContentDownloader>().Cleanup();
            Assert.False(Directory.Exists(Path.Combine(Application.persistentDataPath, "DynamicContent")));
        }
    }

    [Fact]
    public void TodaysSavedFeedImagesAreLoadedAndASingleFrameShows()
    {
        Scene.Fresh();
        StartApp();
        string folder = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "NewsFeed")).FullName;
        // A PNG's signature and IHDR chunk: 320x480 and 1136x640.
        byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 1, 64, 0, 0, 1, 224 };
        File.WriteAllBytes(Path.Combine(folder, "p.png"), png);
        png[18] = 4; png[19] = 112; png[22] = 2; png[23] = 128;
        File.WriteAllBytes(Path.Combine(folder, "l.png"), png);
        Texture2D portrait = null, landscape = null;
        NewsFeedDef def = new NewsFeedDef { imagePortraitUrl = "http://127.0.0.1:1/p.png", imageLandscapeUrl = "http://127.0.0.1:1/l.png" };
        GameObject.Find("DynamicContentDownloader").GetComponent<DynamicContentDownloader>().FetchTexturesForNewsFeed(def, NewsFeedPhase.Startup, (p, l, d, phase) => { portrait = p; landscape = l; });
        Engine.RunFrames(2);
        Assert.Equal(480, portrait.height);
        Assert.Equal(1136, landscape.width);

        GameObject tv = new GameObject("single_tv");
        tv.AddComponent<MeshRenderer>();
        DynamicFramesContent frames = tv.AddComponent<DynamicFramesContent>();
        frames.frames = new Texture2D[1];
        frames.ApplyTexture(0, portrait);
        for (DateTime until = DateTime.Now.AddSeconds(1.1); DateTime.Now < until;) Engine.RunFrame();
        Assert.Same(portrait, tv.renderer.material.mainTexture);
    }

    [Fact]
    public void NotificationStringsShipAndTheMoreLinkIsSetWithoutItsQueryAndCleared()
    {
        Scene.Fresh();
        G.genericNotificationActionText = "";
        G.UpdateNotificationStrings();
        Assert.Equal("Double my score", G.genericNotificationActionText);
        Assert.Contains("{0} day streak", G.daysPastText3);

        G.MoreWbUrlLink = "http://127.0.0.1:1/more.html?from=app";
        Assert.Equal("http://127.0.0.1:1/more.html", DynamincNewsFeedTypes.Instance.moreWbLink);
        G.ClearMoreWbUrlLink();
        Assert.Equal(G.MoreWbDefaultUrlLink, DynamincNewsFeedTypes.Instance.moreWbLink);
    }

    [Fact]
    public void FrequenciesAndFileNamesAreReadFromTheirStrings()
    {
        Assert.Equal(FrequencyEnum.Once, FrequencyEnumExtension.FromString("Once"));
        Assert.Equal(FrequencyEnum.Repeat, FrequencyEnumExtension.FromString("repeat"));
        Assert.Equal(FrequencyEnum.None, FrequencyEnumExtension.FromString("None"));
        Assert.Equal(FrequencyEnum.None, FrequencyEnumExtension.FromString("sometimes"));
        Assert.Equal(FrequencyEnum.None, FrequencyEnumExtension.FromString(null));

        MethodInfo strip = typeof(DynamicContentDownloader).GetMethod("StripFilenameFromUrl", BindingFlags.NonPublic | BindingFlags.Static);
        Assert.Equal("promo_1.png", strip.Invoke(null, new object[] { "http://127.0.0.1/feeds/promo_1.png?v=2&x=y" }));
        Assert.Equal("promo_1.png", strip.Invoke(null, new object[] { "http://127.0.0.1/feeds/promo_1.png" }));
    }
}
