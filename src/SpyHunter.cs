/*
 * Drives a native emulator core through P/Invoke: InitializeInput loads four ROM images and hands
 * them to the core in a fixed order, stopping at the first failure. Each frame UpdateInput sends
 * wheel, pedal and control bits, UpdateEmulator advances one frame and polls gear, lamps and a
 * session flag in emulated memory, and Render and UpdateAudio draw and fetch sounds. Touch-button
 * delegates and iCade keys only change shared fields (mControlFlags, the press booleans, wheel and
 * pedal positions) that UpdateInput consumes. A session start begins the music; a session end
 * stops it and passes the score read from memory to EndSession.
 */
using System.Runtime.InteropServices;
using UnityEngine;

internal class SpyHunter : EmuGameBase
{
    /// <summary>
    /// "__Internal" binds to native symbols linked into the app itself rather than a separate
    /// library.
    /// </summary>
    [DllImport("__Internal")]
    private static extern bool SpyHunter_Initialize(int texWidth, int texHeight);

    [DllImport("__Internal")]
    private static extern void SpyHunter_Dispose();

    [DllImport("__Internal")]
    private static extern void SpyHunter_SkipStartup();

    /// <summary>
    /// Each Init call returns false on failure, which InitializeInput's &amp;&amp; chain relies on.
    /// </summary>
    [DllImport("__Internal")]
    private static extern bool SpyHunter_InitAlpha([In] byte[] data);

    [DllImport("__Internal")]
    private static extern bool SpyHunter_InitTiles([In] byte[] data);

    [DllImport("__Internal")]
    private static extern bool SpyHunter_InitSprites([In] byte[] data);

    [DllImport("__Internal")]
    private static extern bool SpyHunter_InitProgram([In] byte[] data);

    [DllImport("__Internal")]
    private static extern void SpyHunter_Render(int textureID, int texWidth, int texHeight);

    [DllImport("__Internal")]
    private static extern void SpyHunter_RunForOneFrame();

    [DllImport("__Internal")]
    private static extern void SpyHunter_UpdateControls(int player, uint controls);

    [DllImport("__Internal")]
    private static extern void SpyHunter_GetHighScoreTable([In] byte[] table);

    [DllImport("__Internal")]
    private static extern void SpyHunter_SetHighScoreTable([In] byte[] table);

    [DllImport("__Internal")]
    private static extern void SpyHunter_UpdatePedal(int player, int pos);

    [DllImport("__Internal")]
    private static extern void SpyHunter_UpdateWheel(int player, float down);

    [DllImport("__Internal")]
    private static extern void SpyHunter_AddCoin(int player);

    [DllImport("__Internal")]
    private static extern void SpyHunter_PressStart(int player);

    [DllImport("__Internal")]
    private static extern void SpyHunter_GetPlayedSounds([In] int[] data, int size);

    [DllImport("__Internal")]
    private static extern bool SpyHunter_GetGearShift();

    [DllImport("__Internal")]
    private static extern void SpyHunter_GetLampState([In] int[] data);

    /// <summary>
    /// Copies size bytes starting at the emulated address into data; CheckSession uses it to poll
    /// the session block.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void SpyHunter_ReadMemBlock([In] byte[] data, int address, int size);

    public SpyHunter()
    {
        // GameName also forms the Resources folder prefix that PlayMusic loads from.
        GameName = "spyhunt2";
        // Ten entries of three ASCII initials and a 24-bit score.
        kHighScoreEntrySize = 6;
        mNumHighScoreEntries = 10;
    }

    /// <summary>
    /// Runs before UpdateICadeJoystick, so an iCade key press overrides this value for the frame.
    /// </summary>
    private void UpdateJoystick()
    {
        mWheelPos = mJoystick.position.x;
    }

    private void GasPedalDelegate(ref POINTER_INFO ptr)
    {
        // The pedal's 8-bit range: floored while held.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
            mPedalPos = 0xFF;
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
            mPedalPos = 0;
    }

    /// <summary>
    /// Shifter, Missile and Van only set a bit on press; UpdateInput drops these bits after sending
    /// them, so each press reaches the core for one frame.
    /// </summary>
    private void ShifterDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
            mControlFlags |= kSpyHunterControlGear;
    }

    /// <summary>
    /// True from a press until a release; any other event keeps the current value.
    /// </summary>
    private void OilDelegate(ref POINTER_INFO ptr)
    {
        userPressOil = ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || (userPressOil && ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE);
    }

    private void MissileDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
            mControlFlags |= kSpyHunterControlMissiles;
    }

    private void VanDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
            mControlFlags |= kSpyHunterControlWeaponTruck;
    }

    private void SmokeDelegate(ref POINTER_INFO ptr)
    {
        userPressSmoke = ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || (userPressSmoke && ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE);
    }

    private void MachineGunDelegate(ref POINTER_INFO ptr)
    {
        userPressGun = ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || (userPressGun && ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE);
    }

    /// <summary>
    /// 'a' and 'd' force full left or right; the machine-gun bit set here comes after UpdateInput
    /// saves the held bits, so it is dropped after the frame it is sent in.
    /// </summary>
    private void UpdateICadeJoystick()
    {
        if (iCade.GetKey('a'))
            mWheelPos = -1f;
        if (iCade.GetKey('d'))
            mWheelPos = 1f;
        if (iCade.GetKey('y'))
            mControlFlags |= kSpyHunterControlMachineGuns;
    }

    private void OnDestroy()
    {
        // The table is read from the core, so this must precede Dispose, and is skipped if the
        // core never finished starting.
        if (mInitialized)
            ReadHighScoreTable();
        SpyHunter_Dispose();
        base.OnDestroy();
    }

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
        // The packed table goes to the core in one call.
        SpyHunter_SetHighScoreTable(BuildHighScoreTable(table));
    }

    private void ReadHighScoreTable()
    {
        // Hands the native getter to the base overload as the source of the table bytes.
        ReadHighScoreTable(SpyHunter_GetHighScoreTable);
    }

    /// <summary>
    /// Besides the joystick, this loads the ROMs and starts the core.
    /// </summary>
    public override void InitializeInput()
    {
        // The joystick and lamp buffer exist even when the core fails to start below.
        mJoystick = new JoystickInterface();
        mLampStates = new int[kLamps];
        byte[] alpha = LoadRom("alpha.rom");
        byte[] tiles = LoadRom("tiles.rom");
        byte[] sprites = LoadRom("sprites.rom");
        byte[] program = LoadRom("program.rom");
        // A missing ROM aborts before any native call, leaving mInitialized untouched.
        if (alpha == null || tiles == null || sprites == null || program == null)
        {
            Debug.LogError("Spy Hunter not started");
            return;
        }
        // Initialize takes the texture size first, then alpha, tiles, sprites and program in that
        // order; && stops at the first false and leaves mInitialized false.
        mInitialized = SpyHunter_Initialize(TEXTURE_WIDTH, TEXTURE_HEIGHT) && SpyHunter_InitAlpha(alpha) && SpyHunter_InitTiles(tiles)
            && SpyHunter_InitSprites(sprites) && SpyHunter_InitProgram(program);
        if (!mInitialized)
            return;
        // Only a fully started core skips its startup sequence.
        SpyHunter_SkipStartup();
        Debug.Log("Spy Hunter core started");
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
        // The held weapons go with the frame's bits; the clear flag drops coin, gear, missiles and van after it.
        uint held = mControlFlags & ~kSpyHunterControlClearFlag;
        // The press booleans re-add their bits every frame, so oil, smoke and guns stay on while
        // the button is held.
        if (userPressOil)
            mControlFlags |= kSpyHunterControlOilSlick;
        if (userPressSmoke)
            mControlFlags |= kSpyHunterControlSmokeScreen;
        if (userPressGun)
            mControlFlags |= kSpyHunterControlMachineGuns;
        UpdateJoystick();
        UpdateICadeJoystick();
        // Only player 0 is ever driven.
        SpyHunter_UpdateWheel(0, mWheelPos);
        SpyHunter_UpdatePedal(0, mPedalPos);
        SpyHunter_UpdateControls(0, mControlFlags);
        // For example, after a Missile press the flags hold 512, which is sent once and then
        // dropped because it lies in the clear mask of 1553.
        mControlFlags = held;
    }

    public override void UpdateEmulator()
    {
        SpyHunter_RunForOneFrame();
        // Read back every frame; the log fires only when the gear changes.
        bool highGear = SpyHunter_GetGearShift();
        if (highGear != mHighGear)
            Debug.Log("Spy Hunter gear: " + (highGear ? "high" : "low"));
        mHighGear = highGear;
        SpyHunter_GetLampState(mLampStates);
        // CheckSession runs first so CheckSpeed sees this frame's session state.
        CheckSession();
        CheckSpeed();
    }

    public override void UpdateAudio()
    {
        // Copies at most mMaxSoundEvents events from the core into mEmuSoundEvents before
        // PlayAudio.
        SpyHunter_GetPlayedSounds(mEmuSoundEvents, mMaxSoundEvents);
        PlayAudio();
    }

    public override void Render()
    {
        // The core draws straight into the game screen's native texture by its id.
        SpyHunter_Render(mGameScreen.GetNativeTextureID(), TEXTURE_WIDTH, TEXTURE_HEIGHT);
    }

    private void CheckSession()
    {
        byte[] state = new byte[8];
        // Byte 0 is the session flag and bytes 4 to 7 the score.
        SpyHunter_ReadMemBlock(state, sessionAddress, state.Length);
        bool session = state[0] != 0;
        // Acts only on edges: off to on starts music, on to off ends the session.
        if (session && !isSessionActive)
        {
            Debug.Log("Spy Hunter session started");
            PlayMusic0();
        }
        else if (!session && isSessionActive)
        {
            mSoundTracker.Kill(kMusicId);
            // On a little-endian device, score bytes 10 27 00 00 give 10000; ReportScore and
            // ReadHighScoreTable go along as callbacks.
            EndSession(System.BitConverter.ToInt32(state, 4), ReportScore, ReadHighScoreTable);
        }
        // Stored last so the next frame compares against this one.
        isSessionActive = session;
    }

    private void CheckSpeed()
    {
        // The first drive in this scene shows how to steer (hasShownWheelMessage stays set).
        if (isSessionActive && mPedalPos > 0 && !hasShownWheelMessage)
            ShowWheelMessage();
    }

    private void ReportScore(int score)
    {
        ReportSessionScore(score);
    }

    protected override void TranslateSoundEvent(int soundEvent, out int id, out EmuGameBase.AudioAction code)
    {
        // Both out parameters must be assigned before return; Ignore with id 0 marks every event
        // as having no sound to play, so no audio action is taken.
        id = 0;
        // Callers should check for Ignore before using id, since 0 here carries no sound meaning.
        code = EmuGameBase.AudioAction.Ignore;
    }

    private void PlayMusic0()
    {
        PlayMusic(0);
    }

    private void PlayMusic(int id)
    {
        // The theme streams from Resources/spyhunt2/music<id>, looping on the music track.
        AudioClip clip = Resources.Load(GameName + "/music" + id, typeof(AudioClip)) as AudioClip ?? new AudioClip { name = GameName + " music " + id };
        // Loops on kMusicId, the same id CheckSession kills at session end.
        mSoundTracker.Play(kMusicId, clip, true);
    }

    public override void ConnectControls()
    {
        base.ConnectControls();
        // One ref variable is passed to every ReConnectButton call below.
        UIButton button = null;
        // Each call looks up a control by this name and binds its delegate.
        ReConnectButton("GasPedal", GasPedalDelegate, ref button);
        ReConnectButton("Shifter", ShifterDelegate, ref button);
        ReConnectButton("Oil", OilDelegate, ref button);
        ReConnectButton("Missile", MissileDelegate, ref button);
        ReConnectButton("Van", VanDelegate, ref button);
        ReConnectButton("Smoke", SmokeDelegate, ref button);
        ReConnectButton("MachineGun", MachineGunDelegate, ref button);
    }

    public override void HideControls(bool hideControls)
    {
        base.HideControls(hideControls);
    }

    private void ShowWheelMessage()
    {
        // Set first so CheckSpeed never shows the message again.
        hasShownWheelMessage = true;
        mWheelMessage = GameObject.Find("WheelMessage") ?? new GameObject("WheelMessage");
        mWheelMessage.SetActive(true);
        UpdateWheelMessagePosition();
        // The cast selects the ScreenOrientation overload; RemoveEvent uses the same cast so both
        // delegates compare equal.
        Observer.RegisterEvent("OrientationChange", (System.Action<ScreenOrientation>)UpdateWheelMessagePosition, this);
        // Invoke finds HideWheelMessage by its string name, so renaming the method breaks the
        // hide.
        Invoke("HideWheelMessage", timeToShowWheelMessage);
        Debug.Log("Spy Hunter: wheel message shown");
    }

    private void UpdateWheelMessagePosition(ScreenOrientation newOrientation)
    {
        // Above the wheel in portrait, lower on the wider landscape screen.
        mWheelMessage.transform.localPosition = newOrientation == ScreenOrientation.Portrait ? new Vector3(0f, -200f, 0f) : new Vector3(0f, -100f, 0f);
    }

    private void UpdateWheelMessagePosition()
    {
        // Places the message for the current orientation before any change event arrives.
        UpdateWheelMessagePosition(Screen.orientation);
    }

    private void HideWheelMessage()
    {
        Observer.RemoveEvent("OrientationChange", (System.Action<ScreenOrientation>)UpdateWheelMessagePosition, this);
        mWheelMessage.SetActive(false);
    }

    public override void AddCoin()
    {
        // The core gets the coin before the base does its own handling.
        SpyHunter_AddCoin(0);
        base.AddCoin();
    }

    public override void PressStart()
    {
        // Unlike AddCoin, no base call follows.
        SpyHunter_PressStart(0);
    }

    /// <summary>
    /// Seconds the wheel message stays up, passed to Invoke.
    /// </summary>
    private const float timeToShowWheelMessage = 3f;

    /// <summary>
    /// Control bits sent in UpdateControls; each is a distinct power of two so they combine with
    /// OR.
    /// </summary>
    private const uint kSpyHunterControlCoin = 1u;

    private const uint kSpyHunterControlGear = 16u;

    private const uint kSpyHunterControlOilSlick = 256u;

    private const uint kSpyHunterControlMissiles = 512u;

    private const uint kSpyHunterControlWeaponTruck = 1024u;

    private const uint kSpyHunterControlSmokeScreen = 2048u;

    private const uint kSpyHunterControlMachineGuns = 4096u;

    /// <summary>
    /// 1 + 16 + 512 + 1024 = 1553: the pulse bits cleared after each UpdateInput.
    /// </summary>
    private const uint kSpyHunterControlClearFlag = kSpyHunterControlCoin | kSpyHunterControlGear | kSpyHunterControlMissiles | kSpyHunterControlWeaponTruck;

    /// <summary>
    /// Set to -1 or 1 by iCade keys, otherwise the joystick's x position.
    /// </summary>
    private float mWheelPos;

    /// <summary>
    /// Only ever 0 or 255, set by the pedal delegate.
    /// </summary>
    private int mPedalPos;

    private int[] mLampStates;

    /// <summary>
    /// Never cleared in this class, so the hint shows once per instance.
    /// </summary>
    private bool hasShownWheelMessage;

    private JoystickInterface mJoystick;

    /// <summary>
    /// Press booleans, true from a button's press until its release.
    /// </summary>
    private bool userPressOil;

    private bool userPressSmoke;

    private bool userPressGun;

    /// <summary>
    /// Session flag seen on the previous frame, for edge detection.
    /// </summary>
    private bool isSessionActive;

    /// <summary>
    /// The session flag, then the session's score (4 bytes little-endian) at sessionAddress + 4.
    /// </summary>
    private const int sessionAddress = 0xE200;

    /// <summary>
    /// One lamp a weapon: oil, missiles, van, smoke, machine guns.
    /// </summary>
    private const int kLamps = 5;

    /// <summary>
    /// The sound track id the music plays on, apart from the core's sound events.
    /// </summary>
    private const int kMusicId = -1;

    /// <summary>
    /// Last gear read, used to log changes.
    /// </summary>
    private bool mHighGear;

    /// <summary>
    /// Found or created when the wheel message is first shown.
    /// </summary>
    private GameObject mWheelMessage;
} // SpyHunter
