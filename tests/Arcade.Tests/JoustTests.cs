/*
 * Runs Joust in its game scene through whole frames and checks what a session leaves behind: the
 * score reported to the Game Center binding and the high-score file saved and read back. It also
 * covers pausing, the kept control scheme, the orientation button, and the radix-50 and entry
 * packing of initials and scores. The last two tests cover the sound tracker and the Game Center
 * handler's cache.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Joust through the game scene as the start builds it, and Game Center.
public class JoustTests
{
    /// <summary>
    /// Clears the scene and the reported scores; withRoms false leaves out the ROM files, so the
    /// emulator does not initialize.
    /// </summary>
    static EmuGameBase StartJoust(bool withRoms = true)
    {
        Scene.Fresh();
        GameCenterBinding.Reset();
        if (withRoms) Scene.Roms("joust", "base.rom", "bank.rom");
        Scene.LoadGame("Joust");
        return GameObject.Find("Emulator").GetComponent<EmuGameBase>();
    }

    static void CoinAndStart()
    {
        Scene.Press("ButtonAddCoin");
        GameObject.Find("Emulator").SendMessage("PressStart");
    }

    [Fact]
    public void ASessionWithInputScoresAndIsReportedAndSaved()
    {
        EmuGameBase joust = StartJoust();
        Assert.True(Scene.Get<bool>(joust, "mInitialized"));
        CoinAndStart();
        // Holding the stick right for 700 frames scores 6000, which is reported and saved as
        // joust.hs under the data path.
        Joystick.hostPosition = new Vector3(1f, 0f, 0f);
        Engine.RunFrames(700);
        Joystick.hostPosition = Vector3.zero;
        Assert.Equal(6000, GameCenterBinding.scores["joust"]);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "joust.hs")));
    }

    [Fact]
    public void ASessionWithoutInputScoresNothingAndNoCreditStartsNoSession()
    {
        StartJoust();
        // Start with no coin reports nothing; with a coin but no input, the session ends with 0
        // reported.
        GameObject.Find("Emulator").SendMessage("PressStart");
        Engine.RunFrames(700);
        Assert.False(GameCenterBinding.scores.ContainsKey("joust"));
        CoinAndStart();
        Engine.RunFrames(700);
        Assert.Equal(0, GameCenterBinding.scores["joust"]);
    }

    [Fact]
    public void AMissingRomLeavesTheGameNotStarted()
    {
        EmuGameBase joust = StartJoust(withRoms: false);
        Assert.False(Scene.Get<bool>(joust, "mInitialized"));
        CoinAndStart();
        Engine.RunFrames(700);
        Assert.Empty(GameCenterBinding.scores);
    }

    [Fact]
    public void PauseStopsFramesAndUnpauseResumes()
    {
        EmuGameBase joust = StartJoust();
        CoinAndStart();
        // While paused, 700 engine frames report nothing; after Unpause the session goes on to
        // report.
        joust.Pause();
        Engine.RunFrames(700);
        Assert.Empty(GameCenterBinding.scores);
        joust.Unpause();
        Engine.RunFrames(700);
        Assert.True(GameCenterBinding.scores.ContainsKey("joust"));
    }

    [Fact]
    public void TheHighScoreTableIsReadBackFromItsFile()
    {
        StartJoust();
        // The data path's files outlive Engine.Reset, so the table saved by the first start can be
        // edited and read by the next load.
        Engine.Reset();
        string file = Path.Combine(Application.persistentDataPath, "joust.hs");
        byte[] table = File.ReadAllBytes(file);
        // Bytes 2 to 4 of the first entry hold its score low byte first: 0x56, 0x34 and 0x12 read
        // back as 0x123456, while the initials stay JRN.
        table[2] = 0x56; table[3] = 0x34; table[4] = 0x12;
        File.WriteAllBytes(file, table);
        Scene.LoadGame("Joust");
        var cache = Scene.Get<HighScores.HighScoreEntry[]>(GameObject.Find("Emulator").GetComponent<EmuGameBase>(), "mHighScoreTableCache");
        Assert.Equal("JRN", cache[0].Initials);
        Assert.Equal(0x123456u, cache[0].Score);
    }

    [Fact]
    public void TheChosenControlSchemeIsKeptForTheNextStart()
    {
        // Scheme 1, chosen in one start, is the current scheme after a reset and reload.
        StartJoust().ChangeControlSchemes(1);
        Engine.Reset();
        Application.persistentDataPath = Application.persistentDataPath;
        Scene.LoadGame("Joust");
        Assert.Equal(1, GameObject.Find("Emulator").GetComponent<EmuGameBase>().CurrentControlScheme);
    }

    [Fact]
    public void TheOrientationButtonTurnsTheScreenAndRebuildsTheControls()
    {
        EmuGameBase joust = StartJoust();
        GameObject panel = Scene.Get<GameObject>(joust, "mCurrentControlPanel");
        // Each press turns the screen between landscape and portrait and rebuilds the control
        // panel as a new object.
        Scene.Press("ButtonOrientation");
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.NotSame(panel, Scene.Get<GameObject>(joust, "mCurrentControlPanel"));
        Scene.Press("ButtonOrientation");
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
    }

    [Fact]
    public void Radix50RoundTripsAndMapsUnknownCharactersToTheFirst()
    {
        EmuGameBase joust = StartJoust();
        char[] charSet = Scene.Get<char[]>(joust, "radix50CharSet");
        byte[] packed = new byte[2];
        char[] unpacked = new char[3];
        // Three characters fit in two bytes because 40 cubed, 64000, is under 65536. 'a' and '*'
        // are not in the set and come back as its first character, a space, while 'B' survives.
        Scene.Call(joust, "PackRadix50", packed, "Z9-".ToCharArray(), charSet);
        Scene.Call(joust, "UnpackRadix50", unpacked, packed, 0L, charSet);
        Assert.Equal("Z9-", new string(unpacked));
        Scene.Call(joust, "PackRadix50", packed, "a*B".ToCharArray(), charSet);
        Scene.Call(joust, "UnpackRadix50", unpacked, packed, 0L, charSet);
        Assert.Equal("  B", new string(unpacked));
    }

    [Fact]
    public void AnEntryKeeps24BitsOfScoreAndThreeInitials()
    {
        EmuGameBase joust = StartJoust();
        // Slot 1 of a 50-byte table keeps only three initials, ABC, and the low 24 bits of the
        // score, 0x234567.
        HighScores.HighScoreEntry entry = new HighScores.HighScoreEntry { Initials = "ABCD", Score = 0x1234567 };
        byte[] table = new byte[50];
        Scene.Call(joust, "WriteEntryToTable", entry, 1, table);
        joust.SetHighScoreTable(table);
        var cache = Scene.Get<HighScores.HighScoreEntry[]>(joust, "mHighScoreTableCache");
        Assert.Equal("ABC", cache[1].Initials);
        Assert.Equal(0x234567u, cache[1].Score);
    }

    [Fact]
    public void SoundTrackerKillStopsAPlayingId()
    {
        Scene.Fresh();
        EmuGameBase.SoundTracker tracker = new EmuGameBase.SoundTracker();
        // Kill(7) stops only id 7; the other id keeps playing.
        tracker.Play(7, new AudioClip(), false);
        tracker.Play(8, new AudioClip(), true);
        Assert.True(tracker.IsPlaying(7));
        tracker.Kill(7);
        Assert.False(tracker.IsPlaying(7));
        Assert.True(tracker.IsPlaying(8));
    }

    [Fact]
    public void AScoreAndAnAchievementMadeSignedOutAreCachedAcrossARestartAndSubmittedAtSignIn()
    {
        Scene.Fresh();
        GameCenterBinding.Reset();
        GameCenterBinding.scores["joust"] = 1000;
        GameCenterHandler handler = null;
        Engine.Load(() => handler = new GameObject("GameCenter").AddComponent<GameCenterHandler>());
        handler.SubmitScore(1234, "joust");
        handler.SubmitAchievement("joust_flap", 50f);
        // The cache outlives the reset and reload: the binding still reads 1000 at load, and
        // within 240 frames the player signs in and the cached score and achievement are
        // submitted.
        Engine.Reset();
        PlayerPrefs.Save();
        Application.persistentDataPath = Application.persistentDataPath;
        Engine.Load(() => new GameObject("GameCenter").AddComponent<GameCenterHandler>());
        Assert.Equal(1000, GameCenterBinding.scores["joust"]);
        Engine.RunFrames(4 * 60);
        Assert.True(GameCenterBinding.isPlayerAuthenticated());
        Assert.Equal(1234, GameCenterBinding.scores["joust"]);
        Assert.Equal(50f, GameCenterBinding.achievements["joust_flap"]);
    }
}
