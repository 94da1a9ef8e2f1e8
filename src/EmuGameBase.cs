/*
 * Base MonoBehaviour for the emulated games. Awake loads saved settings and creates the screen
 * texture and sound buffer. Start builds, in order, the sound tracker, the control panel, the core
 * and the high-score table. FixedUpdate then runs input, one emulated frame, audio and rendering
 * through virtual methods that each game overrides. The high-score cache is filled from a file,
 * from defaults or from the core, written into the core at start, and saved to a file when a
 * session ends and on destroy.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class EmuGameBase : MonoBehaviour
{
    /// <summary>
    /// Actions a game's TranslateSoundEvent can return. PlayAudio acts only on the play, loop and
    /// kill actions and ignores the rest. KillMusic shares the value 10 with Kill, so it is handled
    /// as Kill.
    /// </summary>
    public enum AudioAction 
    {
     // sounds
        Ignore = 0,
        PreloadFirst = 1, Preload,
        Play, Loop, Talk, PlayRepeatable,
        PreloadLimit, Stream, StreamLoop,

     // streams
        Kill = 10, KillNow,

     // links
        Link, Fade, Music, FadeMusic, SoundReset,
        KillList,
        
        // limit
        ActionLimit,
        
        // aliases
        KillMusic = Kill,
    }

    /// <summary>
    /// Size of mEmuSoundEvents; a core reports at most this many sounds per frame, ending early at
    /// a 0.
    /// </summary>
    protected const int mMaxSoundEvents = 64;

    // Constants for Base and Foreground texture sizes
    protected const int TEXTURE_WIDTH = 512;
    protected const int TEXTURE_HEIGHT = 512;

    protected const int SCREEN_INDEX = 1;

    // will be set by the individual games s
    protected int targetFPS;
    /// <summary>
    /// Bytes per entry and the entry count, set in each game's constructor; their product sizes
    /// every table buffer.
    /// </summary>
    protected UInt32 kHighScoreEntrySize;
    protected UInt32 mNumHighScoreEntries;
    protected string[] mDefaultInitials;
    protected char[] radix50CharSet;

    public string[] CharacterNames;
    public string GameName;

    protected bool mInitialized = false;
    protected bool mPaused = false;

    protected Texture2D mGameScreen;
    protected IntPtr mGameUnit;
    /// <summary>
    /// Bits sent to the core each step. Touch buttons keep theirs between steps; polled inputs are
    /// added for one step.
    /// </summary>
    protected uint mControlFlags;
    /// <summary>
    /// Bits that a game may drop after each step; 0 unless a game sets it.
    /// </summary>
    protected uint mControlClearFlags;

    protected SoundTracker mSoundTracker;
    protected Int32[] mEmuSoundEvents;

    // If current game uses audio stuff
    public bool NeedsSound = false;

    // Control Scheme support
    public GameObject[] CtlSchemesPad;
    public GameObject[] CtlSchemesPhone;
    public string[] CtlNames;
    public string[] CtlIcons;
    public int CurrentControlScheme;

    protected GameObject mCurrentControlPanel;

    protected bool mControlsAreHidden = false;

    // Screen Driver Support (Portrait/Landscape and one-handed sup)
    public GameObject ScreenDriverPad;
    public GameObject ScreenDriverPhone;
    protected ScreenDriver mScreenDriver;
    
    /// <summary>
    /// Null until a file, the defaults or the core fill it; while it is null, nothing is written to
    /// the core or saved.
    /// </summary>
    protected HighScores.HighScoreEntry[] mHighScoreTableCache;

    // iCade controller support
    protected iCadeController iCade;

    // fadeout support
    public bool fadeCadePortrait;
    public bool fadeCadeLandscape;
    const float fadeCadeTime = 1.0f;
    const float fadeCadeDelayTime = 5.0f;
    protected bool firstAddCoin;

    private GameObject loadingScreen;

    #region Utility
    // Utility function to unpack radix50 encoded sequences
    protected void UnpackRadix50(char[] outThreeChar, byte[] packedData, long dataIndex, char[] charSet)
    {
        // Bytes 0x69, 0x06 give 1641 = 1*1600 + 1*40 + 1, so all three characters are charSet[1].
        // Each index is also reduced modulo the set's length, so a set shorter than 40 wraps.
        int value = packedData[dataIndex] | (packedData[dataIndex + 1] << 8);
        outThreeChar[2] = charSet[value % 40 % charSet.Length];
        outThreeChar[1] = charSet[value / 40 % 40 % charSet.Length];
        outThreeChar[0] = charSet[value / 1600 % charSet.Length];
    }

    // Utility function to pack three chars into radix50 a 16-bit field
    // A character outside the charset packs as the charset's first character.
    protected void PackRadix50(byte[] outData, char[] threeChar, char[] charSet)
    {
        // Builds ((c0*40)+c1)*40+c2: indices 1, 1, 1 give 1641, stored low byte first as 0x69,
        // 0x06. With indices up to 39 the value is at most 63999, which fits in 16 bits.
        int value = 0;
        for (int i = 0; i < 3; i++)
            value = value * 40 + Math.Max(0, Array.IndexOf(charSet, i < threeChar.Length ? threeChar[i] : charSet[0]));
        outData[0] = (byte)(value & 0xff);
        outData[1] = (byte)(value >> 8);
    }
    #endregion

    #region High Score Support
    // these functions are implemented per game, common logic is in the base class
    protected string HighScoreFilePath
    {
        // For example apb.hs in the app's persistent data folder.
        get { return Path.Combine(Application.persistentDataPath, GameName + ".hs"); }
    }

    /// <summary>
    /// Start calls this only after the core initialized, so the write at the end has a core to
    /// reach.
    /// </summary>
    protected void InitializeHighScoreTable()
    {
        if (File.Exists(HighScoreFilePath))
        {
            Debug.Log("High scores read from " + HighScoreFilePath);
            SetHighScoreTable(File.ReadAllBytes(HighScoreFilePath));
        }
        else
            SetDefaultHighScoreTable();
        // A game without defaults keeps its ROM's own table.
        if (mHighScoreTableCache != null)
            WriteHighScoresTableToROM(mHighScoreTableCache);
    }

    // The game's table bytes, each entry written in its own format.
    protected byte[] BuildHighScoreTable(HighScores.HighScoreEntry[] table)
    {
        // Sized from the game's settings, for example 6*10 = 60 bytes. Entries beyond the count
        // are dropped, and missing ones stay zero.
        byte[] hstable = new byte[kHighScoreEntrySize * mNumHighScoreEntries];
        for (int i = 0; i < table.Length && i < mNumHighScoreEntries; i++)
            WriteEntryToTable(table[i], i, hstable);
        return hstable;
    }
    // A table whose entries hold three ASCII initials, then a 24-bit little-endian score.
    protected void SetAsciiHighScoreTable(byte[] table)
    {
        // The input must hold at least kHighScoreEntrySize * mNumHighScoreEntries bytes. For
        // example, bytes 41 42 43 10 27 00 give initials ABC and score 0x002710 = 10000.
        mHighScoreTableCache = new HighScores.HighScoreEntry[mNumHighScoreEntries];
        for (int i = 0; i < mNumHighScoreEntries; i++)
        {
            int at = i * (int)kHighScoreEntrySize;
            mHighScoreTableCache[i].Initials = System.Text.Encoding.ASCII.GetString(table, at, 3);
            mHighScoreTableCache[i].Score = (uint)(table[at + 3] | table[at + 4] << 8 | table[at + 5] << 16);
        }
    }
    protected void WriteAsciiEntry(HighScores.HighScoreEntry entry, int index, byte[] hstable)
    {
        int at = index * (int)kHighScoreEntrySize;
        // Null initials become three spaces, longer ones are cut to three, and non-ASCII
        // characters encode as '?'. The score keeps only its low 24 bits, so 16777216 is stored as
        // 0.
        System.Text.Encoding.ASCII.GetBytes((entry.Initials ?? "").PadRight(3), 0, 3, hstable, at);
        hstable[at + 3] = (byte)entry.Score;
        hstable[at + 4] = (byte)(entry.Score >> 8);
        hstable[at + 5] = (byte)(entry.Score >> 16);
    }
    // The core's table read back into the cache.
    protected void ReadHighScoreTable(Action<byte[]> getHighScoreTable)
    {
        // The buffer is sized like the table and handed to the core's callback, then parsed by the
        // game's own SetHighScoreTable.
        byte[] table = new byte[kHighScoreEntrySize * mNumHighScoreEntries];
        getHighScoreTable(table);
        SetHighScoreTable(table);
    }
    // The default table: mDefaultInitials, with scores falling by step from topScore.
    protected void FillDefaultHighScoreTable(uint topScore, uint step)
    {
        // mDefaultInitials must hold at least mNumHighScoreEntries names.
        mHighScoreTableCache = new HighScores.HighScoreEntry[mNumHighScoreEntries];
        for (int i = 0; i < mNumHighScoreEntries; i++)
        {
            mHighScoreTableCache[i].Initials = mDefaultInitials[i];
            mHighScoreTableCache[i].Score = (uint)(topScore - i * step);
        }
    }
    protected virtual void SetDefaultHighScoreTable()
    {
    }
    public virtual void SetHighScoreTable(byte[] table)
    {
    }
    protected virtual void WriteEntryToTable(HighScores.HighScoreEntry entry, int index, byte[] hstable)
    {
    }

    protected virtual void WriteHighScoresTableToROM(HighScores.HighScoreEntry[] table)
    {
    }

    protected virtual void SaveHighScoreTableToFile(HighScores.HighScoreEntry[] table)
    {
        // Writes the game's own byte format, the same one SetHighScoreTable reads back at start.
        G.SaveFile(HighScoreFilePath, BuildHighScoreTable(table));
    }

    public virtual void SaveHighScores()
    {
        if (mHighScoreTableCache != null)
            SaveHighScoreTableToFile(mHighScoreTableCache);
    }

    // A finished session: its score reported, the core's table read back and saved.
    protected void EndSession(int score, Action<int> reportScore, Action readHighScoreTable)
    {
        // The order matters: the score is reported first, then the core's table is read into the
        // cache, then the cache is saved.
        Debug.Log(GameName + " session ended");
        reportScore(score);
        readHighScoreTable();
        SaveHighScores();
    }

    protected virtual void ReportSessionScore(int score)
    {
        Debug.Log(GameName + " session score: " + score);
        // The score also goes to Game Center along with GameName when the handler exists.
        if (GameCenterHandler.Instance != null)
            GameCenterHandler.Instance.SubmitScore(score, GameName);
    }
    #endregion

    #region Selectables
    public int SelectedCharacter { get; set; }
    #endregion

    public bool UsingAccelerometerScheme { get; set; }

    #region UI Button support
    protected void ButtonPauseDelegate(ref POINTER_INFO ptr)
    {
        // Toggles only on release, so a press alone does nothing.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
            ButtonPauseICade();
    }

    protected void ButtonPauseICade()
    {
        if (mPaused)
            Unpause();
        else
            Pause();
    }

    public void Pause()
    {
        PauseEmulator(true);
    }

    public void Unpause()
    {
        PauseEmulator(false);
    }

    // A 4-byte little-endian score from the core's memory.
    protected static int ReadScore(Func<int, byte> readMem8, int address)
    {
        // The byte at address is the lowest. A fourth byte of 0x80 or more makes the result
        // negative.
        return readMem8(address) | readMem8(address + 1) << 8 | readMem8(address + 2) << 16 | readMem8(address + 3) << 24;
    }

    // The iCade stick's keys (w, x, a, d) to the game's direction bits.
    protected void UpdateICadeDirections(uint up, uint down, uint left, uint right)
    {
        if (iCade.GetKey('w'))
            mControlFlags |= up;
        if (iCade.GetKey('x'))
            mControlFlags |= down;
        if (iCade.GetKey('a'))
            mControlFlags |= left;
        if (iCade.GetKey('d'))
            mControlFlags |= right;
    }

    // A control bit held from a button's press to its release.
    protected void SetButton(POINTER_INFO ptr, uint bit)
    {
        // Other events leave the bit unchanged.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
            mControlFlags |= bit;
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
            mControlFlags &= ~bit;
    }

    protected void ButtonAddCoinDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
            ButtonAddCoinICade();
    }

    protected void ButtonAddCoinICade()
    {
        AddCoin();
    }

    protected void ButtonToggleOrientationDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
            return;
        // Portrait goes to LandscapeLeft and every other orientation to Portrait. The event lets
        // EmuOrientationListener rebuild the camera and controls.
        Screen.orientation = Screen.orientation == ScreenOrientation.Portrait ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
        Observer.FireEvent("OrientationChange", Screen.orientation);
    }
    #endregion

    void Awake()
    {
        // Settings load first so SelectedCharacter is known early, and the texture and sound
        // buffer exist before Start brings up the core.
        InitializeGameSettings();
        InitializeFPS();
        mGameScreen = new Texture2D(TEXTURE_WIDTH, TEXTURE_HEIGHT);
        mEmuSoundEvents = new Int32[mMaxSoundEvents];
        iCade = new iCadeController();
        firstAddCoin = true;
    }

    // Use this for initialization
    void Start ()
    {
        // The sound tracker comes before the game's sound setup, and the control panel before
        // InitializeInput. The high-score table is set up only once the core is running.
        InitializeAudio();
        InitializeControlScheme();
        InitializeInput();
        if (mInitialized)
            InitializeHighScoreTable();
    }

    protected void OnDestroy()
    {
        // Saves the cache and the settings; clearing mInitialized stops any further emulation
        // steps.
        SaveHighScores();
        SaveGameSettings();
        if (mSoundTracker != null)
            mSoundTracker.Reset();
        mInitialized = false;
    }

	// player logged in/out
	void OnEnable()
	{
		GameCenter.playerAuthenticatedEvent += PlayerAuthenticated;
		GameCenter.playerLoggedOutEvent += PlayerLoggedOut;
	}
	void OnDisable()
	{
		GameCenter.playerAuthenticatedEvent -= PlayerAuthenticated;
		GameCenter.playerLoggedOutEvent -= PlayerLoggedOut;
	}
	void PlayerAuthenticated()
	{
		Debug.Log(GameName + ": player signed in");
	}
	
	void PlayerLoggedOut()
	{
		Debug.Log(GameName + ": player signed out");
	}
    
    private void PauseEmulator(bool pause)
    {
        mPaused = pause;
        if (mSoundTracker != null)
            mSoundTracker.Pause(pause);
        Debug.Log(GameName + (pause ? " paused" : " resumed"));
    }

    #region Update for Emulation
    void FixedUpdate()
    {
        // Each call emulates one frame, so emulation speed follows the fixed timestep.
        if (!mInitialized || mPaused)
            return;
        UpdateInput();
        UpdateEmulator();
        UpdateAudio();
        Render();
    }

    #endregion
    #region framerate testing

    private int lastTouchCount = 0;
    private int frameCounter = 0;
    private bool showFrameRate = false;

    #endregion

    public virtual void HideControls(bool hideControls)
    {
        mControlsAreHidden = hideControls;
        if (mCurrentControlPanel != null)
            mCurrentControlPanel.SetActive(!hideControls);
    }

    // Plays the core's sound events of this frame, up to the first 0.
    public void PlayAudio()
    {
        // Stops at the first 0 or after 64 events; the game's TranslateSoundEvent turns each event
        // into an id and an action.
        for (int i = 0; i < mMaxSoundEvents && mEmuSoundEvents[i] != 0; i++)
        {
            int id;
            AudioAction code;
            TranslateSoundEvent(mEmuSoundEvents[i], out id, out code);
            switch (code)
            {
                case AudioAction.Play:
                case AudioAction.PlayRepeatable:
                case AudioAction.Talk:
                    mSoundTracker.Play(id, SoundClip(id), false);
                    break;
                case AudioAction.Loop:
                case AudioAction.StreamLoop:
                    mSoundTracker.Play(id, SoundClip(id), true);
                    break;
                case AudioAction.Kill:
                case AudioAction.KillNow:
                    mSoundTracker.Kill(id);
                    break;
            }
        }
    }

    // The clip of a sound id from Resources/GameName/id; a blank placeholder where there is none.
    protected AudioClip SoundClip(int id)
    {
        // For example, id 3 of apb loads Resources/apb/3.
        AudioClip clip = Resources.Load(GameName + "/" + id, typeof(AudioClip)) as AudioClip;
        if (clip == null)
        {
            clip = new AudioClip();
            clip.name = GameName + " sound " + id;
        }
        return clip;
    }

    #region sound
    public class Sound
    {
	    public AudioClip clip = null;
	    public AudioAction action;

	    public Sound(AudioClip _clip, AudioAction _action)
	    {
	        clip = _clip;
	        action = _action;
	    }
    }

    public class SoundInitData
    {
        public string name;
        public AudioAction action;

        public SoundInitData(string _name, AudioAction _action)
        {
	        name = _name;
	        action = _action;
        }
    }

    protected virtual void TranslateSoundEvent(int soundEvent, out int id, out AudioAction code)
    {
    	id = soundEvent;
        code = AudioAction.Play;
        return;
    }

    private void InitializeAudio()
    {
        mSoundTracker = new SoundTracker();
        InitializeSounds();
    }

    #endregion

    // Finds the panel's button by name (a blank one where the panel has none) and connects it.
    public void ReConnectButton(string name, EZInputDelegate del, ref UIButton button)
    {
        // mCurrentControlPanel must be set; UpdateControls sets it before calling ConnectControls.
        Transform child = mCurrentControlPanel.transform.Find(name);
        if (child == null)
        {
            child = new GameObject(name).transform;
            child.parent = mCurrentControlPanel.transform;
        }
        button = child.GetComponent<UIButton>() ?? child.gameObject.AddComponent<UIButton>();
        button.SetInputDelegate(del);
    }

	public void UpdateControls(GameObject newControls)
	{
		mCurrentControlPanel = newControls;
		ConnectControls();
		HideControls(mControlsAreHidden);
	}

	public void ChangeControlSchemes(int newSchemeIndex)
	{
		// Screens wider than 1024 pixels use the pad schemes. A missing array, an out-of-range
		// index or an empty slot gives an empty panel, whose buttons ReConnectButton then creates.
		GameObject[] schemes = Screen.width > 1024 ? CtlSchemesPad : CtlSchemesPhone;
		CurrentControlScheme = newSchemeIndex;
		if (mCurrentControlPanel != null)
			Destroy(mCurrentControlPanel);
		GameObject panel = schemes != null && newSchemeIndex < schemes.Length && schemes[newSchemeIndex] != null
			? (GameObject)Instantiate(schemes[newSchemeIndex]) : new GameObject("ControlPanel");
		UpdateControls(panel);
	}

	public virtual void ConnectControls()
	{
		UIButton button = null;
		ReConnectButton("ButtonPause", ButtonPauseDelegate, ref button);
		ReConnectButton("ButtonAddCoin", ButtonAddCoinDelegate, ref button);
		ReConnectButton("ButtonOrientation", ButtonToggleOrientationDelegate, ref button);
	}
	
	#region initialization
	void InitializeGameSettings()
	{
		LoadGameSettings();
	}

	public virtual void InitializeInput()
	{
	}

	public virtual void InitializeSounds()
	{
	}

    public class SoundTracker 
    {
	    /// <summary>
	    /// mSoundBank keeps the last clip per id. mActiveTracks maps each playing id to its
	    /// channel, with at most one id per channel.
	    /// </summary>
	    Dictionary<int, Sound> mSoundBank;
	    AudioSource[] mAudioChannels;
	    Dictionary<int, AudioSource> mActiveTracks;

	    const int kChannels = 8;

	    public SoundTracker() 
	    {
	        mSoundBank = new Dictionary<int, Sound>();
	        mActiveTracks = new Dictionary<int, AudioSource>();
	        mAudioChannels = new AudioSource[kChannels];
	        GameObject channels = new GameObject("AudioChannels");
	        for (int i = 0; i < kChannels; i++)
	            mAudioChannels[i] = channels.AddComponent<AudioSource>();
	    }

	    public bool IsPlaying(int id)
	    {
	        AudioSource channel;
	        return mActiveTracks.TryGetValue(id, out channel) && channel.isPlaying;
	    }

	    #region Update Methods
	    public void Kill(int id)
	    {
	        AudioSource channel;
	        if (!mActiveTracks.TryGetValue(id, out channel))
	            return;
	        channel.Stop();
	        mActiveTracks.Remove(id);
	    }
	    #endregion
	    #region Action Trigger Methods
	    // Plays on a free channel, or on the first one when all are busy.
	    public void Play(int id, AudioClip clip, bool loop)
	    {
	        Kill(id);
	        // When all eight channels are busy, channel 0 is taken and whichever id held it is
	        // removed from mActiveTracks, so a later Kill of that id does nothing.
	        AudioSource channel = Array.Find(mAudioChannels, c => !c.isPlaying) ?? mAudioChannels[0];
	        foreach (var track in new List<KeyValuePair<int, AudioSource>>(mActiveTracks))
	            if (track.Value == channel)
	                mActiveTracks.Remove(track.Key);
	        mSoundBank[id] = new Sound(clip, loop ? AudioAction.Loop : AudioAction.Play);
	        channel.clip = clip;
	        channel.loop = loop;
	        channel.Play();
	        mActiveTracks[id] = channel;
	    }
	    #endregion
	    #region Public Methods
	    public void Reset()
	    {
	        foreach (AudioSource channel in mAudioChannels)
	            channel.Stop();
	        mActiveTracks.Clear();
	    }

	    public void Pause(bool pause)
	    {
	        foreach (AudioSource channel in mAudioChannels)
	        {
	            if (pause)
	                channel.Pause();
	            else
	                channel.UnPause();
	        }
	    }
	    #endregion
    }
    #endregion

    #region loadGameSettings
    // GAME SETTINGS (DIP SWITCH) FUNCTIONALITY
    // The selected character and the control scheme are kept per game.
    public virtual void LoadGameSettings()
    {
        // The current value is the default when nothing has been saved.
        SelectedCharacter = PlayerPrefs.GetInt(GameName + "Character", SelectedCharacter);
    }
    #endregion
    #region saveGameSettings
    public virtual void SaveGameSettings()
    {
        PlayerPrefs.SetInt(GameName + "Character", SelectedCharacter);
        PlayerPrefs.SetInt(GameName + "ControlScheme", CurrentControlScheme);
        PlayerPrefs.Save();
    }
    #endregion
    #region initializeControlScheme
    public void InitializeControlScheme()
    {
        // Reads the scheme index that SaveGameSettings stores, defaulting to the current one.
        ChangeControlSchemes(PlayerPrefs.GetInt(GameName + "ControlScheme", CurrentControlScheme));
    }
    #endregion

    public virtual void InitializeFPS()
    {
        targetFPS = G.targetFPS;
    }

    // Reads a ROM file from streamingAssetsPath/GameName/; null (and a log line) where it is missing.
    protected byte[] LoadRom(string fileName)
    {
        // For example StreamingAssets/apb/alpha.rom.
        string path = Path.Combine(Application.streamingAssetsPath, GameName, fileName);
        if (File.Exists(path))
            return File.ReadAllBytes(path);
        Debug.LogError(GameName + ": ROM file missing: " + path);
        return null;
    }

    public virtual void UpdateInput()
    {
    }

    public virtual void UpdateEmulator()
    {
    }

    public virtual void UpdateAudio()
    {
    }

    public virtual void Render()
    {
    }

	// The first coin hides the cabinet art, at once, fadeCadeDelayTime + fadeCadeTime (6 s) later.
	public virtual void AddCoin()
	{
		// Only the first coin in this component's life counts; later coins do nothing here.
		if (!firstAddCoin)
			return;
		firstAddCoin = false;
		// The screen counts as landscape when it is wider than it is tall.
		if (Screen.width > Screen.height ? fadeCadeLandscape : fadeCadePortrait)
			Invoke("FadeCabinet", fadeCadeDelayTime + fadeCadeTime);
	}

	void FadeCabinet()
	{
		// Nothing happens when the scene has no object named Cabinet.
		GameObject cabinet = GameObject.Find("Cabinet");
		if (cabinet != null)
			cabinet.SetActive(false);
	}

	public virtual void PressStart()
	{
	}
}
