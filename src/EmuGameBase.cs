using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class EmuGameBase : MonoBehaviour
{
    /// <summary>
    /// Sound actions use 0 to 9, and stream actions start at a fixed 10. Adding a member after
    /// StreamLoop would take the value 10 and collide with Kill.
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
    /// Capacity of the per-frame sound event buffer exchanged with the native emulators.
    /// </summary>
    protected const int mMaxSoundEvents = 64;

    // Constants for Base and Foreground texture sizes
    protected const int TEXTURE_WIDTH = 512;
    protected const int TEXTURE_HEIGHT = 512;

    protected const int SCREEN_INDEX = 1;

    // will be set by the individual games s
    protected int targetFPS;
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
    protected uint mControlFlags;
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
    
    protected HighScores.HighScoreEntry[] mHighScoreTableCache;

    // iCade controller support
    protected iCadeController iCade;

    // fadeout support
    public bool fadeCadePortrait;
    public bool fadeCadeLandscape;
    /// <summary>
    /// Both times are in seconds: a 5 s delay, then a 1 s fade.
    /// </summary>
    const float fadeCadeTime = 1.0f;
    const float fadeCadeDelayTime = 5.0f;
    protected bool firstAddCoin;

    private GameObject loadingScreen;

    #region Utility
    // Utility function to unpack radix50 encoded sequences
    protected void UnpackRadix50(char[] outThreeChar, byte[] packedData, long dataIndex, char[] charSet)
    {
    }

    // Utility function to pack three chars into radix50 a 16-bit field
    protected void PackRadix50(byte[] outData, char[] threeChar, char[] charSet)
    {
    }
    #endregion

    #region High Score Support
    // these functions are implemented per game, common logic is in the base class
    protected void InitializeHighScoreTable()
    {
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
    }

    public virtual void SaveHighScores()
    {
    }

    protected virtual void ReportSessionScore(int score)
    {
    }
    #endregion

    #region Selectables
    public int SelectedCharacter
    {
        set {}
    }
    #endregion

    public bool UsingAccelerometerScheme
    {
        set {}
    }

    #region UI Button support
    protected void ButtonPauseDelegate(ref POINTER_INFO ptr)
    {
    }

    protected void ButtonPauseICade()
    {
    }

    public void Pause()
    {
    }

    public void Unpause()
    {
    }

    protected void ButtonAddCoinDelegate(ref POINTER_INFO ptr)
    {
    }

    protected void ButtonAddCoinICade()
    {
    }

    protected void ButtonToggleOrientationDelegate(ref POINTER_INFO ptr)
    {
    }
    #endregion

    void Awake()
    {
    }

    // Use this for initialization
    void Start ()
    {
    }

    protected void OnDestroy()
    {
    }

	// player logged in/out
	void OnEnable()
	{
	}
	void OnDisable()
	{
	}
	void PlayerAuthenticated()
	{
	}
	
	void PlayedLoggedOut()
	{
	}
    
    private void PauseEmulator(bool pause)
    {
    }

    #region Update for Emulation
    void FixedUpdate()
    {
    }

    #endregion
    #region framerate testing

    private int lastTouchCount = 0;
    private int frameCounter = 0;
    private bool showFrameRate = false;

    #endregion

    public virtual void HideControls(bool hideControls)
    {
    }

    public void PlayAudio()
    {
    }

    #region sound
    /// <summary>
    /// Pairs a loaded clip with the action that decides how it plays.
    /// </summary>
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

    /// <summary>
    /// By default, emulator event numbers are used directly as sound ids, with every event played
    /// once.
    /// </summary>
    protected virtual void TranslateSoundEvent(int soundEvent, out int id, out AudioAction code)
    {
    	id = soundEvent;
        code = AudioAction.Play;
        return;
    }

    private void InitializeAudio()
    {
    }

    #endregion

    public void ReConnectButton(string name, EZInputDelegate del, ref UIButton button)
    {
    }

	public void UpdateControls(GameObject newControls)
	{
	}

	public void ChangeControlSchemes(int newSchemeIndex)
	{
	}

	public virtual void ConnectControls()
	{
	}
	
	#region initialization
	void InitializeGameSettings()
	{
	}

	public virtual void InitializeInput()
	{
	}

	public virtual void InitializeSounds()
	{
	}

    /// <summary>
    /// Maps sound ids to clips and tracks which AudioSource plays each active id, so Kill can stop
    /// it by id.
    /// </summary>
    public class SoundTracker 
    {
	    Dictionary<int, Sound> mSoundBank;
	    AudioSource[] mAudioChannels;
	    Dictionary<int, AudioSource> mActiveTracks;

	    public SoundTracker() 
	    {
	    }

	    #region Update Methods
	    public void Kill(int id)
	    {
	    }
	    #endregion
	    #region Action Trigger Methods
	    public void Play(int id, AudioClip clip, bool loop)
	    {
	    }
	    #endregion
	    #region Public Methods
	    public void Reset()
	    {
	    }

	    public void Pause(bool pause)
	    {
	    }
	    #endregion
    }
    #endregion

    #region loadGameSettings
    // GAME SETTINGS (DIP SWITCH) FUNCTIONALITY
    public virtual void LoadGameSettings()
    {
    }
    #endregion
    #region saveGameSettings
    public virtual void SaveGameSettings()
    {
    }
    #endregion
    #region initializeControlScheme
    public void InitializeControlScheme()
    {
    }
    #endregion

    public virtual void InitializeFPS()
    {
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

	public virtual void AddCoin()
	{
	}

	public virtual void PressStart()
	{
	}
}
