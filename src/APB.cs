/*
 * Drives a native arcade core through its exported functions. InitializeInput loads five ROM files
 * and starts the core. Each FixedUpdate of the base class then sends the wheel, pedal and button
 * state, runs one emulated frame, plays that frame's sounds and draws three layers. Touch buttons
 * and iCade keys set bits in mControlFlags, while the wheel comes from the tilt sensor or an
 * on-screen stick. After each frame the session flag in emulated memory is polled; when it drops,
 * the score is reported, the core's high-score table is read back and saved, and the score bytes
 * are cleared.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

internal class APB : EmuGameBase
{
    /// <summary>
    /// Bits sent through APB_UpdateControls, one for each of the three touch buttons.
    /// </summary>
    const UInt32 kAPBControlFire1 = 0x0002;
    const UInt32 kAPBControlRadar1 = 0x0004;
    const UInt32 kAPBControlSiren1 = 0x0008;
    /// <summary>
    /// Scales a stick or tilt value into the integer wheel position, so 1.0 becomes 2; the iCade
    /// keys set plus or minus 2 directly.
    /// </summary>
    const Int32 kAPBSteerScale = 2;

    const UInt32 kMaxLayers = 3;

    /// <summary>
    /// With one sample per 1/60 s and a 1 s kernel, InitializeInput sets the filter factor to
    /// (1/60)/1, about 0.0167.
    /// </summary>
    const float kAccelerometerUpdateInterval = 1.0f / 60.0f;
    const float kLowPassKernelWidthInSeconds = 1.0f;
    
    /* emulator DLL interface */
    [DllImport("__Internal")]
    private static extern bool APB_Initialize(int texWidth, int texHeight);
    [DllImport("__Internal")]
    private static extern void APB_Dispose();
    [DllImport("__Internal")]
    private static extern void APB_SkipStartup();
    [DllImport("__Internal")]
    private static extern bool APB_InitializeCPU();
    [DllImport("__Internal")]
    private static extern void APB_Render(int textureID, int layerID, int texWidth, int texHeight);
    [DllImport("__Internal")]
    private static extern void APB_RunForOneFrame();
    [DllImport("__Internal")]
    private static extern void APB_UpdateControls(int player, UInt32 controls);
    [DllImport("__Internal")]
    private static extern void APB_GetHighScoreTable([In] Byte[] table);
    [DllImport("__Internal")]
    private static extern void APB_SetHighScoreTable([In] Byte[] table);
    [DllImport("__Internal")]
    private static extern void APB_UpdatePedal(int player, float pos);
    [DllImport("__Internal")]
    private static extern void APB_UpdateWheel(int player, int down);
    [DllImport("__Internal")]
    private static extern void APB_AddCoin(int player);
    [DllImport("__Internal")]
    private static extern void APB_PressStart(int player);
    [DllImport("__Internal")]
    private static extern void APB_GetPlayedSounds([In] Int32[] applicationSounds, int size);

    // support for swapped ROMs off of disk
    [DllImport("__Internal")]
    private static extern bool APB_LoadAlphaRom([In] Byte[] data, int size);
    [DllImport("__Internal")]
    private static extern bool APB_LoadPlayfieldRom([In] Byte[] data, int size);
    [DllImport("__Internal")]
    private static extern bool APB_LoadFixedCPU([In] Byte[] data, int size);
    [DllImport("__Internal")]
    private static extern bool APB_LoadPagedRom([In] Byte[] data, int size);
    [DllImport("__Internal")]
    private static extern bool APB_LoadMobRom([In] Byte[] data, int size);

    // for reading API
    [DllImport("__Internal")]
    private static extern bool APB_ReadMemBlock([In] Byte[] data, int address, int size);
    [DllImport("__Internal")]
    private static extern bool APB_WriteMem8(Byte data, int address);

    /// <summary>
    /// Recomputed each input step from tilt, stick or iCade keys and sent with APB_UpdateWheel.
    /// </summary>
    int mWheelPos = 0;
    /// <summary>
    /// 0 or 1 from the on-screen pedal, kept until the pedal button's next press or release.
    /// </summary>
    float mPedalPos = 0;
    JoystickInterface mJoystick;
    bool isTouchpad = false;
    /// <summary>
    /// One texture per layer, created in InitializeInput and filled by Render.
    /// </summary>
    protected Texture2D[] mLayer;

    private float mLowPassFilterFactor;
    /// <summary>
    /// The filtered sideways tilt that steers in the accelerometer scheme.
    /// </summary>
    float mFilteredTilt = 0;
    bool isSessionActive = false;
    /// <summary>
    /// The session flag, and the session's score (4 bytes little-endian), in emulated memory.
    /// </summary>
    const int sessionAddress = 0x5000;
    const int scoreAddress = 0x5004;

    public APB()
    {
        GameName = "apb";
        // Ten entries of three ASCII initials and a 24-bit score.
        kHighScoreEntrySize = 6;
        mNumHighScoreEntries = 10;
    }

    /// <summary>
    /// With a steady tilt of 0.6 starting from 0, one sample moves the filtered value to 0.01. The
    /// int cast truncates toward zero, so 1.8 becomes 1, and the wheel stays at 0 until the
    /// filtered tilt reaches 0.5.
    /// </summary>
    private void UpdateJoystick()
    {
        if (UsingAccelerometerScheme)
        {
            // Low-pass filtered tilt: each sample moves the filtered value by mLowPassFilterFactor of the way.
            mFilteredTilt += (Input.acceleration.x - mFilteredTilt) * mLowPassFilterFactor;
            mWheelPos = (int)(mFilteredTilt * kAPBSteerScale);
        }
        else
            mWheelPos = (int)(mJoystick.position.x * kAPBSteerScale);
    }

    void Button1Delegate(ref POINTER_INFO ptr)
    {
        SetButton(ptr, kAPBControlFire1);
    }

    void Button2Delegate(ref POINTER_INFO ptr)
    {
        SetButton(ptr, kAPBControlRadar1);
    }

    void Button3Delegate(ref POINTER_INFO ptr)
    {
        SetButton(ptr, kAPBControlSiren1);
    }

    void GasPedalDelegate(ref POINTER_INFO ptr)
    {
        // Press gives full pedal and release gives none; other events leave the pedal where it is.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
            PushGasPedal(1f);
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
            PushGasPedal(0f);
    }

    public void PushGasPedal(float newValue)
    {
        mPedalPos = newValue;
    }

    /// <summary>
    /// Runs after UpdateJoystick, so a held a or d key overrides the stick or tilt for this step.
    /// The fire bit lasts only for this step, because UpdateInput restores the saved flags
    /// afterwards.
    /// </summary>
    private void UpdateICadeJoystick()
    {
        if (iCade.GetKey('a'))
            mWheelPos = -kAPBSteerScale;
        if (iCade.GetKey('d'))
            mWheelPos = kAPBSteerScale;
        if (iCade.GetKey('y'))
            mControlFlags |= kAPBControlFire1;
    }

    /// <summary>
    /// The core's table is read into the cache before APB_Dispose, while the core still holds it;
    /// base.OnDestroy then saves that cache to file.
    /// </summary>
    void OnDestroy()
    {
        if (mInitialized)
            ReadHighScoreTable();
        APB_Dispose();
        base.OnDestroy();
    }

    /// <summary>
    /// Parses file or core bytes into the cache as ten 6-byte ASCII entries.
    /// </summary>
    public override void SetHighScoreTable(byte[] table)
    {
        SetAsciiHighScoreTable(table);
    }

    protected override void WriteEntryToTable(HighScores.HighScoreEntry entry, int index, byte[] hstable)
    {
        WriteAsciiEntry(entry, index, hstable);
    }

    protected override void WriteHighScoresTableToROM(HighScores.HighScoreEntry[] table)
    {
        APB_SetHighScoreTable(BuildHighScoreTable(table));
    }

    /// <summary>
    /// Fills a 60-byte buffer from the core and parses it into the cache; EndSession calls it as
    /// its read step.
    /// </summary>
    void ReadHighScoreTable()
    {
        ReadHighScoreTable(APB_GetHighScoreTable);
    }

    public override void InitializeInput()
    {
        // Besides input, this creates the layer textures and starts the core, because the base
        // Start calls it before the high-score table is set up.
        mJoystick = new JoystickInterface();
        mLowPassFilterFactor = kAccelerometerUpdateInterval / kLowPassKernelWidthInSeconds;
        mLayer = new Texture2D[kMaxLayers];
        for (int i = 0; i < kMaxLayers; i++)
            mLayer[i] = new Texture2D(TEXTURE_WIDTH, TEXTURE_HEIGHT);
        byte[] alpha = LoadRom("alpha.rom");
        byte[] playfield = LoadRom("playfield.rom");
        byte[] fixedCpu = LoadRom("fixed.rom");
        byte[] paged = LoadRom("paged.rom");
        byte[] mob = LoadRom("mob.rom");
        // All five ROMs must be present; a missing one leaves mInitialized false, and the base
        // class then never runs frames or sets up high scores.
        if (alpha == null || playfield == null || fixedCpu == null || paged == null || mob == null)
        {
            Debug.LogError("APB not started");
            return;
        }
        // The && chain stops at the first failing step, so no later ROM is loaded after a failure.
        // The core and its CPU are set up before any ROM goes in.
        mInitialized = APB_Initialize(TEXTURE_WIDTH, TEXTURE_HEIGHT) && APB_InitializeCPU()
            && APB_LoadAlphaRom(alpha, alpha.Length) && APB_LoadPlayfieldRom(playfield, playfield.Length)
            && APB_LoadFixedCPU(fixedCpu, fixedCpu.Length) && APB_LoadPagedRom(paged, paged.Length) && APB_LoadMobRom(mob, mob.Length);
        if (!mInitialized)
            return;
        // Reached only when every step above succeeded.
        APB_SkipStartup();
        Debug.Log("APB core started");
    }
    public override void InitializeSounds()
    {
        NeedsSound = true;
    }
    public override void InitializeFPS()
    {
        base.InitializeFPS();
    }

    public override void UpdateInput()
    {
        // Flags set by touch buttons are saved here. Stick and iCade bits are ORed in for this
        // call only and dropped when the saved flags are restored, while touch-button bits stay
        // set until their release.
        uint held = mControlFlags;
        UpdateJoystick();
        UpdateICadeJoystick();
        APB_UpdateWheel(0, mWheelPos);
        APB_UpdatePedal(0, mPedalPos);
        APB_UpdateControls(0, mControlFlags);
        mControlFlags = held;
    }

    public override void UpdateEmulator()
    {
        APB_RunForOneFrame();
        CheckSession();
    }

    public override void UpdateAudio()
    {
        APB_GetPlayedSounds(mEmuSoundEvents, mMaxSoundEvents);
        PlayAudio();
    }

    public override void Render()
    {
        // One layer a call, each into its own texture.
        for (int layer = 0; layer < kMaxLayers; layer++)
            APB_Render(mLayer[layer].GetNativeTextureID(), layer, TEXTURE_WIDTH, TEXTURE_HEIGHT);
    }

    void ReportScore(int score)
    {
        ReportSessionScore(score);
    }

    /// <summary>
    /// Runs after each emulated frame. Of the 8 bytes read from sessionAddress, byte 0 nonzero
    /// means a session is on and bytes 4 to 7 hold the score. Only the change from on to off ends a
    /// session, so each session is ended once.
    /// </summary>
    void CheckSession()
    {
        byte[] state = new byte[8];
        APB_ReadMemBlock(state, sessionAddress, state.Length);
        bool session = state[0] != 0;
        if (session && !isSessionActive)
            Debug.Log("APB session started");
        else if (!session && isSessionActive)
        {
            EndSession(BitConverter.ToInt32(state, 4), ReportScore, ReadHighScoreTable);
            ResetScore();
        }
        isSessionActive = session;
    }

    public override void HideControls(bool hideControls)
    {
        base.HideControls(hideControls);
    }

    public override void ConnectControls()
    {
        base.ConnectControls();
        UIButton button = null;
        // All four buttons share one variable; each call overwrites it with the button just
        // connected.
        ReConnectButton("Button1", Button1Delegate, ref button);
        ReConnectButton("Button2", Button2Delegate, ref button);
        ReConnectButton("Button3", Button3Delegate, ref button);
        ReConnectButton("GasPedal", GasPedalDelegate, ref button);
    }

    public override void AddCoin()
    {
        // Coins go to player 0; the base call handles the first-coin cabinet fade.
        APB_AddCoin(0);
        base.AddCoin();
    }

    public override void PressStart()
    {
        APB_PressStart(0);
    }

    void ResetScore()
    {
        // The reported score cleared from memory; the isSessionActive check is what keeps it from
        // being reported twice.
        for (int i = 0; i < 4; i++)
            APB_WriteMem8(0, scoreAddress + i);
    }

    int lastMusicId = 0;
    protected override void TranslateSoundEvent(int soundEvent, out int id, out EmuGameBase.AudioAction code)
    {
        // Every core event plays as a sound with the same id.
        id = soundEvent;
        code = EmuGameBase.AudioAction.Play;
    }
}
