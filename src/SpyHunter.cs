using System.Runtime.InteropServices;
using UnityEngine;

// Token: 0x02000134 RID: 308
internal class SpyHunter : EmuGameBase
{
    // Token: 0x06000C75 RID: 3189
    [DllImport("__Internal")]
    private static extern bool SpyHunter_Initialize(int texWidth, int texHeight);

    // Token: 0x06000C76 RID: 3190
    [DllImport("__Internal")]
    private static extern void SpyHunter_Dispose();

    // Token: 0x06000C78 RID: 3192
    [DllImport("__Internal")]
    private static extern void SpyHunter_SkipStartup();

    // Token: 0x06000C79 RID: 3193
    [DllImport("__Internal")]
    private static extern bool SpyHunter_InitAlpha([In] byte[] data);

    // Token: 0x06000C7A RID: 3194
    [DllImport("__Internal")]
    private static extern bool SpyHunter_InitTiles([In] byte[] data);

    // Token: 0x06000C7B RID: 3195
    [DllImport("__Internal")]
    private static extern bool SpyHunter_InitSprites([In] byte[] data);

    // Token: 0x06000C7C RID: 3196
    [DllImport("__Internal")]
    private static extern bool SpyHunter_InitProgram([In] byte[] data);

    // Token: 0x06000C7D RID: 3197
    [DllImport("__Internal")]
    private static extern void SpyHunter_Render(int textureID, int texWidth, int texHeight);

    // Token: 0x06000C7E RID: 3198
    [DllImport("__Internal")]
    private static extern void SpyHunter_RunForOneFrame();

    // Token: 0x06000C7F RID: 3199
    [DllImport("__Internal")]
    private static extern void SpyHunter_UpdateControls(int player, uint controls);

    // Token: 0x06000C80 RID: 3200
    [DllImport("__Internal")]
    private static extern void SpyHunter_GetHighScoreTable([In] byte[] table);

    // Token: 0x06000C81 RID: 3201
    [DllImport("__Internal")]
    private static extern void SpyHunter_SetHighScoreTable([In] byte[] table);

    // Token: 0x06000C82 RID: 3202
    [DllImport("__Internal")]
    private static extern void SpyHunter_UpdatePedal(int player, int pos);

    // Token: 0x06000C83 RID: 3203
    [DllImport("__Internal")]
    private static extern void SpyHunter_UpdateWheel(int player, float down);

    // Token: 0x06000C84 RID: 3204
    [DllImport("__Internal")]
    private static extern void SpyHunter_AddCoin(int player);

    // Token: 0x06000C85 RID: 3205
    [DllImport("__Internal")]
    private static extern void SpyHunter_PressStart(int player);

    // Token: 0x06000C86 RID: 3206
    [DllImport("__Internal")]
    private static extern void SpyHunter_GetPlayedSounds([In] int[] data, int size);

    // Token: 0x06000C87 RID: 3207
    [DllImport("__Internal")]
    private static extern bool SpyHunter_GetGearShift();

    // Token: 0x06000C88 RID: 3208
    [DllImport("__Internal")]
    private static extern void SpyHunter_GetLampState([In] int[] data);

    // Token: 0x06000C89 RID: 3209
    [DllImport("__Internal")]
    private static extern void SpyHunter_ReadMemBlock([In] byte[] data, int address, int size);

    // Token: 0x06000C77 RID: 3191
    public SpyHunter()
    {
        // The core is loaded under this set name rather than the class name, so lookups of ROMs,
        // scores and settings go by this string.
        GameName = "spyhunt2";
        // Ten entries of three ASCII initials and a 24-bit score.
        kHighScoreEntrySize = 6;
        mNumHighScoreEntries = 10;
    }

    // Token: 0x06000C8A RID: 3210
    private void UpdateJoystick()
    {
        mWheelPos = mJoystick.position.x;
    }

    // Token: 0x06000C8B RID: 3211 RVA: 0x00065494 File Offset: 0x00063694
    private void GasPedalDelegate(ref POINTER_INFO ptr)
    {
        // The pedal's 8-bit range: floored while held.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
            mPedalPos = 0xFF;
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
            mPedalPos = 0;
    }

    // Token: 0x06000C8C RID: 3212 RVA: 0x00065496 File Offset: 0x00063696
    private void ShifterDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
            mControlFlags |= kSpyHunterControlGear;
    }

    // Token: 0x06000C8D RID: 3213 RVA: 0x00065498 File Offset: 0x00063698
    private void OilDelegate(ref POINTER_INFO ptr)
    {
        userPressOil = ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || (userPressOil && ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE);
    }

    // Token: 0x06000C8E RID: 3214 RVA: 0x00065537 File Offset: 0x00063737
    private void MissileDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
            mControlFlags |= kSpyHunterControlMissiles;
    }

    // Token: 0x06000C8F RID: 3215 RVA: 0x00065539 File Offset: 0x00063739
    private void VanDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
            mControlFlags |= kSpyHunterControlWeaponTruck;
    }

    // Token: 0x06000C90 RID: 3216 RVA: 0x0006553B File Offset: 0x0006373B
    private void SmokeDelegate(ref POINTER_INFO ptr)
    {
        userPressSmoke = ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || (userPressSmoke && ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE);
    }

    // Token: 0x06000C91 RID: 3217 RVA: 0x0006553D File Offset: 0x0006373D
    private void MachineGunDelegate(ref POINTER_INFO ptr)
    {
        userPressGun = ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || (userPressGun && ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE);
    }

    // Token: 0x06000C92 RID: 3218
    private void UpdateICadeJoystick()
    {
        if (iCade.GetKey('a'))
            mWheelPos = -1f;
        if (iCade.GetKey('d'))
            mWheelPos = 1f;
        if (iCade.GetKey('y'))
            mControlFlags |= kSpyHunterControlMachineGuns;
    }

    // Token: 0x06000C93 RID: 3219 RVA: 0x00065540 File Offset: 0x00063740
    private void OnDestroy()
    {
        if (mInitialized)
            ReadHighScoreTable();
        SpyHunter_Dispose();
        base.OnDestroy();
    }

    // Token: 0x06000C94 RID: 3220 RVA: 0x00065542 File Offset: 0x00063742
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
        SpyHunter_SetHighScoreTable(BuildHighScoreTable(table));
    }

    private void ReadHighScoreTable()
    {
        ReadHighScoreTable(SpyHunter_GetHighScoreTable);
    }

    // Token: 0x06000C95 RID: 3221 RVA: 0x00065544 File Offset: 0x00063744
    public override void InitializeInput()
    {
        mJoystick = new JoystickInterface();
        mLampStates = new int[kLamps];
        byte[] alpha = LoadRom("alpha.rom");
        byte[] tiles = LoadRom("tiles.rom");
        byte[] sprites = LoadRom("sprites.rom");
        byte[] program = LoadRom("program.rom");
        if (alpha == null || tiles == null || sprites == null || program == null)
        {
            Debug.LogError("Spy Hunter not started");
            return;
        }
        mInitialized = SpyHunter_Initialize(TEXTURE_WIDTH, TEXTURE_HEIGHT) && SpyHunter_InitAlpha(alpha) && SpyHunter_InitTiles(tiles)
            && SpyHunter_InitSprites(sprites) && SpyHunter_InitProgram(program);
        if (!mInitialized)
            return;
        SpyHunter_SkipStartup();
        Debug.Log("Spy Hunter core started");
    }

    // Token: 0x06000C96 RID: 3222
    public override void InitializeSounds()
    {
        NeedsSound = true;
    }

    // Token: 0x06000C97 RID: 3223 RVA: 0x000658F0 File Offset: 0x00063AF0
    public override void InitializeFPS()
    {
        base.InitializeFPS();
    }

    // Token: 0x06000C98 RID: 3224 RVA: 0x000658F2 File Offset: 0x00063AF2
    public override void UpdateInput()
    {
        // The held weapons go with the frame's bits; the clear flag drops coin, gear, missiles and van after it.
        uint held = mControlFlags & ~kSpyHunterControlClearFlag;
        if (userPressOil)
            mControlFlags |= kSpyHunterControlOilSlick;
        if (userPressSmoke)
            mControlFlags |= kSpyHunterControlSmokeScreen;
        if (userPressGun)
            mControlFlags |= kSpyHunterControlMachineGuns;
        UpdateJoystick();
        UpdateICadeJoystick();
        SpyHunter_UpdateWheel(0, mWheelPos);
        SpyHunter_UpdatePedal(0, mPedalPos);
        SpyHunter_UpdateControls(0, mControlFlags);
        mControlFlags = held;
    }

    // Token: 0x06000C99 RID: 3225
    public override void UpdateEmulator()
    {
        SpyHunter_RunForOneFrame();
        bool highGear = SpyHunter_GetGearShift();
        if (highGear != mHighGear)
            Debug.Log("Spy Hunter gear: " + (highGear ? "high" : "low"));
        mHighGear = highGear;
        SpyHunter_GetLampState(mLampStates);
        CheckSession();
        CheckSpeed();
    }

    // Token: 0x06000C9A RID: 3226
    public override void UpdateAudio()
    {
        SpyHunter_GetPlayedSounds(mEmuSoundEvents, mMaxSoundEvents);
        PlayAudio();
    }

    // Token: 0x06000C9B RID: 3227
    public override void Render()
    {
        SpyHunter_Render(mGameScreen.GetNativeTextureID(), TEXTURE_WIDTH, TEXTURE_HEIGHT);
    }

    // Token: 0x06000C9C RID: 3228 RVA: 0x00065C4D File Offset: 0x00063E4D
    private void CheckSession()
    {
        byte[] state = new byte[8];
        SpyHunter_ReadMemBlock(state, sessionAddress, state.Length);
        bool session = state[0] != 0;
        if (session && !isSessionActive)
        {
            Debug.Log("Spy Hunter session started");
            PlayMusic0();
        }
        else if (!session && isSessionActive)
        {
            mSoundTracker.Kill(kMusicId);
            EndSession(System.BitConverter.ToInt32(state, 4), ReportScore, ReadHighScoreTable);
        }
        isSessionActive = session;
    }

    // Token: 0x06000C9D RID: 3229 RVA: 0x00065C4F File Offset: 0x00063E4F
    private void CheckSpeed()
    {
        // The first drive in this scene shows how to steer (hasShownWheelMessage stays set).
        if (isSessionActive && mPedalPos > 0 && !hasShownWheelMessage)
            ShowWheelMessage();
    }

    // Token: 0x06000C9E RID: 3230 RVA: 0x00065C51 File Offset: 0x00063E51
    private void ReportScore(int score)
    {
        ReportSessionScore(score);
    }

    // Token: 0x06000C9F RID: 3231 RVA: 0x00065C53 File Offset: 0x00063E53
    protected override void TranslateSoundEvent(int soundEvent, out int id, out EmuGameBase.AudioAction code)
    {
        // Both out parameters must be assigned before return; Ignore with id 0 marks every event
        // as having no sound to play, so no audio action is taken.
        id = 0;
        // Callers should check for Ignore before using id, since 0 here carries no sound meaning.
        code = EmuGameBase.AudioAction.Ignore;
    }

    // Token: 0x06000CA0 RID: 3232 RVA: 0x00065C5D File Offset: 0x00063E5D
    private void PlayMusic0()
    {
        PlayMusic(0);
    }

    // Token: 0x06000CA1 RID: 3233 RVA: 0x00065C5F File Offset: 0x00063E5F
    private void PlayMusic(int id)
    {
        // The theme streams from Resources/spyhunt2/music<id>, looping on the music track.
        AudioClip clip = Resources.Load(GameName + "/music" + id, typeof(AudioClip)) as AudioClip ?? new AudioClip { name = GameName + " music " + id };
        mSoundTracker.Play(kMusicId, clip, true);
    }

    // Token: 0x06000CA2 RID: 3234
    public override void ConnectControls()
    {
        base.ConnectControls();
        UIButton button = null;
        ReConnectButton("GasPedal", GasPedalDelegate, ref button);
        ReConnectButton("Shifter", ShifterDelegate, ref button);
        ReConnectButton("Oil", OilDelegate, ref button);
        ReConnectButton("Missile", MissileDelegate, ref button);
        ReConnectButton("Van", VanDelegate, ref button);
        ReConnectButton("Smoke", SmokeDelegate, ref button);
        ReConnectButton("MachineGun", MachineGunDelegate, ref button);
    }

    // Token: 0x06000CA3 RID: 3235
    public override void HideControls(bool hideControls)
    {
        base.HideControls(hideControls);
    }

    // Token: 0x06000CA4 RID: 3236 RVA: 0x00065C61 File Offset: 0x00063E61
    private void ShowWheelMessage()
    {
        hasShownWheelMessage = true;
        mWheelMessage = GameObject.Find("WheelMessage") ?? new GameObject("WheelMessage");
        mWheelMessage.SetActive(true);
        UpdateWheelMessagePosition();
        Observer.RegisterEvent("OrientationChange", (System.Action<ScreenOrientation>)UpdateWheelMessagePosition, this);
        Invoke("HideWheelMessage", timeToShowWheelMessage);
        Debug.Log("Spy Hunter: wheel message shown");
    }

    // Token: 0x06000CA5 RID: 3237 RVA: 0x00065C63 File Offset: 0x00063E63
    private void UpdateWheelMessagePosition(ScreenOrientation newOrientation)
    {
        // Above the wheel in portrait, lower on the wider landscape screen.
        mWheelMessage.transform.localPosition = newOrientation == ScreenOrientation.Portrait ? new Vector3(0f, -200f, 0f) : new Vector3(0f, -100f, 0f);
    }

    // Token: 0x06000CA6 RID: 3238 RVA: 0x00065C65 File Offset: 0x00063E65
    private void UpdateWheelMessagePosition()
    {
        UpdateWheelMessagePosition(Screen.orientation);
    }

    // Token: 0x06000CA7 RID: 3239 RVA: 0x00065C67 File Offset: 0x00063E67
    private void HideWheelMessage()
    {
        Observer.RemoveEvent("OrientationChange", (System.Action<ScreenOrientation>)UpdateWheelMessagePosition, this);
        mWheelMessage.SetActive(false);
    }

    // Token: 0x06000CA8 RID: 3240
    public override void AddCoin()
    {
        SpyHunter_AddCoin(0);
        base.AddCoin();
    }

    // Token: 0x06000CA9 RID: 3241
    public override void PressStart()
    {
        SpyHunter_PressStart(0);
    }

    // Token: 0x04001059 RID: 4185
    private const float timeToShowWheelMessage = 3f;

    // Token: 0x04001062 RID: 4194
    private const uint kSpyHunterControlCoin = 1u;

    // Token: 0x04001063 RID: 4195
    private const uint kSpyHunterControlGear = 16u;

    // Token: 0x04001064 RID: 4196
    private const uint kSpyHunterControlOilSlick = 256u;

    // Token: 0x04001065 RID: 4197
    private const uint kSpyHunterControlMissiles = 512u;

    // Token: 0x04001066 RID: 4198
    private const uint kSpyHunterControlWeaponTruck = 1024u;

    // Token: 0x04001067 RID: 4199
    private const uint kSpyHunterControlSmokeScreen = 2048u;

    // Token: 0x04001068 RID: 4200
    private const uint kSpyHunterControlMachineGuns = 4096u;

    // Token: 0x04001069 RID: 4201
    private const uint kSpyHunterControlClearFlag = 1553u;

    // Token: 0x0400106A RID: 4202
    private float mWheelPos;

    // Token: 0x0400106B RID: 4203
    private int mPedalPos;

    // Token: 0x0400106C RID: 4204
    private int[] mLampStates;

    // Token: 0x0400106D RID: 4205
    private bool hasShownWheelMessage;

    // Token: 0x0400106E RID: 4206
    private JoystickInterface mJoystick;

    // Token: 0x0400106F RID: 4207
    private bool userPressOil;

    // Token: 0x04001070 RID: 4208
    private bool userPressSmoke;

    // Token: 0x04001071 RID: 4209
    private bool userPressGun;

    // Token: 0x04001072 RID: 4210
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

    private bool mHighGear;

    private GameObject mWheelMessage;
} // SpyHunter
