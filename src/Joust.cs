/*
 * Wraps a native Joust core, whose entry points are static and take no handle, behind EmuGameBase.
 * InitializeInput loads two ROM files and starts the core in a fixed order. Each frame, player
 * slot 0's control bits are sent, the core runs, and a session byte in emulated memory is watched
 * to end sessions. High scores use five-byte entries: three initials packed as radix-50 in two
 * bytes, then a 24-bit little-endian score.
 */
using UnityEngine;
using System.Runtime.InteropServices;

class Joust : EmuGameBase
{
    #region Constants
    const uint kJoustControlJoyLeft2 = 0x1U;
    const uint kJoustControlJoyRight2 = 0x2U;
    const uint kJoustControlFire2 = 0x4U;
    /// <summary>
    /// Each start constant sets two bits (0x1010 and 0x2020); both are in kJoustControlClearFlag,
    /// so both bits drop after one frame.
    /// </summary>
    const uint kJoustControlStart2 = 0x1010U;
    const uint kJoustControlStart1 = 0x2020U;
    const uint kJoustControlJoyLeft1 = 0x100U;
    const uint kJoustControlJoyRight1 = 0x200U;
    const uint kJoustControlFire1 = 0x400U;
    const uint kJoustControlCoin = 0x100000U;

    const uint kChampionNameSize = 20;

    /// <summary>
    /// CheckSession compares this byte as 0 or 1 with lastSession.
    /// </summary>
    const int sessionAddress = 41104; // 0xa090
    /// <summary>
    /// The session's score, 4 bytes little-endian.
    /// </summary>
    const int scoreAddress = 41108; // 0xa094
    /// <summary>
    /// Coin and start are pressed for one frame only.
    /// </summary>
    const uint kJoustControlClearFlag = kJoustControlCoin | kJoustControlStart1 | kJoustControlStart2;
    #endregion Constants

    #region Member Variables
    JoystickInterface mJoystick = new JoystickInterface();
    char[] joustLetters = new char[] { 'j', 'o', 'u', 's', 't' };
    /// <summary>
    /// The previous frame's session byte.
    /// </summary>
    int lastSession = 0;
    #endregion Member Variables

    public Joust()
    {
        GameName = "joust";
        // Ten entries of radix-50 initials (2 bytes) and a 24-bit score.
        kHighScoreEntrySize = 5;
        mNumHighScoreEntries = 10;
        // Forty symbols: space, A to Z, 0 to 9, '.', '-' and '?'. A character's code is its index
        // here, and three of them fit two bytes because 40 × 40 × 40 = 64000 is below 65536.
        radix50CharSet = " ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789.-?".ToCharArray();
        mDefaultInitials = new string[] { "JRN", "SLT", "PGD", "CWK", "MRS", "KFL", "JHW", "VBW", "WGL", "LJR" };
        // Tells UpdateInput which bits not to carry into the next frame.
        mControlClearFlags = kJoustControlClearFlag;
    }

    #region DLL imports
    [DllImport("__Internal")]
    private static extern bool Joust_Initialize(int texWidth, int texHeight);

    [DllImport("__Internal")]
    private static extern void Joust_Dispose();

    [DllImport("__Internal")]
    private static extern void Joust_SkipStartup();

    [DllImport("__Internal")]
    private static extern bool Joust_InitializeMem();

    [DllImport("__Internal")]
    private static extern bool Joust_InitializeCPU();

    [DllImport("__Internal")]
    private static extern void Joust_Render(int textureID, int texWidth, int texHeight);

    [DllImport("__Internal")]
    private static extern void Joust_RunForOneFrame();

    [DllImport("__Internal")]
    private static extern void Joust_UpdateControls(int player, uint controls);

    [DllImport("__Internal")]
    private static extern void Joust_GetHighScoreTable([In] byte[] table);

    [DllImport("__Internal")]
    private static extern void Joust_SetHighScoreTable([In] byte[] table);

    [DllImport("__Internal")]
    private static extern bool Joust_InitializeBaseRom([In] byte[] data, int size);

    [DllImport("__Internal")]
    private static extern bool Joust_InitializeBankRom([In] byte[] data, int size);

    [DllImport("__Internal")]
    private static extern void Joust_AddCoin(int player);

    [DllImport("__Internal")]
    private static extern void Joust_PressStart(int player);

    [DllImport("__Internal")]
    private static extern void Joust_GetPlayedSounds([In] int[] data, int size);

    [DllImport("__Internal")]
    private static extern byte Joust_ReadMem8(int address);

    #endregion DLL imports

    #region Controls
    /// <summary>
    /// Joust reads only the horizontal axis; the stick's vertical position is ignored.
    /// </summary>
    void UpdateJoystick()
    {
        if (mJoystick.position.x < -0.5f)
            mControlFlags |= kJoustControlJoyLeft1;
        else if (mJoystick.position.x > 0.5f)
            mControlFlags |= kJoustControlJoyRight1;
    }
    void Button1Delegate(ref POINTER_INFO ptr)
    {
        SetButton(ptr, kJoustControlFire1);
    }
    void UpdateICadeJoystick()
    {
        // Up and down get no bits, so only iCade left, right and the 'y' fire key reach the core.
        UpdateICadeDirections(0, 0, kJoustControlJoyLeft1, kJoustControlJoyRight1);
        if (iCade.GetKey('y'))
            mControlFlags |= kJoustControlFire1;
    }
    #endregion Controls

    #region Unity overrides

    void OnDestroy()
    {
        // The table is read back before Joust_Dispose, and only if the core started.
        if (mInitialized)
            ReadHighScoreTable();
        Joust_Dispose();
        base.OnDestroy();
    }
    #endregion Unity overrides

    public override void SetHighScoreTable(byte[] table)
    {
        // Rebuilds the whole cache from the byte table on each call, reading mNumHighScoreEntries
        // × 5 bytes.
        mHighScoreTableCache = new HighScores.HighScoreEntry[mNumHighScoreEntries];
        char[] initials = new char[3];
        for (int i = 0; i < mNumHighScoreEntries; i++)
        {
            // Example: entry 2 starts at byte 10, its initials are bytes 10 and 11, and score
            // bytes 0x10, 0x27, 0x00 at 12 to 14 give 0x2710 = 10000.
            int at = i * (int)kHighScoreEntrySize;
            UnpackRadix50(initials, table, at, radix50CharSet);
            mHighScoreTableCache[i].Initials = new string(initials);
            mHighScoreTableCache[i].Score = (uint)(table[at + 2] | table[at + 3] << 8 | table[at + 4] << 16);
        }
    }
    protected override void SetDefaultHighScoreTable()
    {
        FillDefaultHighScoreTable(20000, 1500);
    }
    protected override void WriteEntryToTable(HighScores.HighScoreEntry entry, int index, byte[] hstable)
    {
        int at = index * (int)kHighScoreEntrySize;
        byte[] packed = new byte[2];
        // Null initials become "" and short ones are padded with spaces, so the packer always gets
        // three characters.
        PackRadix50(packed, (entry.Initials ?? "").PadRight(3).ToCharArray(), radix50CharSet);
        hstable[at] = packed[0];
        hstable[at + 1] = packed[1];
        // Only three score bytes are stored; the Score setter has already trimmed the value to 24
        // bits.
        hstable[at + 2] = (byte)entry.Score;
        hstable[at + 3] = (byte)(entry.Score >> 8);
        hstable[at + 4] = (byte)(entry.Score >> 16);
    }
    protected override void WriteHighScoresTableToROM(HighScores.HighScoreEntry[] table)
    {
        Joust_SetHighScoreTable(BuildHighScoreTable(table));
    }

    // The core's table read back into the cache.
    void ReadHighScoreTable()
    {
        ReadHighScoreTable(Joust_GetHighScoreTable);
    }

    private void UploadHighScoresToGameCenter()
    {
    }

    public override void InitializeSounds()
    {
        NeedsSound = true;
    }

    // Starts the core with its ROM files; a missing file leaves the game not started.
    public override void InitializeInput()
    {
        byte[] baseRom = LoadRom("base.rom");
        byte[] bankRom = LoadRom("bank.rom");
        if (baseRom == null || bankRom == null)
        {
            Debug.LogError("Joust not started");
            return;
        }
        // The order is core, memory, CPU, base ROM, then bank ROM. The first false result stops
        // the chain and leaves mInitialized false.
        mInitialized = Joust_Initialize(TEXTURE_WIDTH, TEXTURE_HEIGHT) && Joust_InitializeMem() && Joust_InitializeCPU()
            && Joust_InitializeBaseRom(baseRom, baseRom.Length) && Joust_InitializeBankRom(bankRom, bankRom.Length);
        if (!mInitialized)
            return;
        Joust_SkipStartup();
        Debug.Log("Joust core started");
    }
    public override void UpdateInput()
    {
        // Coin and start bits are masked out of the flags kept for the next frame. Example: coin
        // 0x100000 with fire 0x400 held sends 0x100400 and keeps 0x400.
        uint held = mControlFlags & ~mControlClearFlags;
        UpdateJoystick();
        UpdateICadeJoystick();
        // All input goes to player slot 0.
        Joust_UpdateControls(0, mControlFlags);
        mControlFlags = held;
    }

    public override void UpdateEmulator()
    {
        Joust_RunForOneFrame();
        CheckSession();
    }

    public override void UpdateAudio()
    {
        Joust_GetPlayedSounds(mEmuSoundEvents, mMaxSoundEvents);
        // Hands the filled event buffer to the base PlayAudio.
        PlayAudio();
    }
    public override void Render()
    {
        Joust_Render(mGameScreen.GetNativeTextureID(), TEXTURE_WIDTH, TEXTURE_HEIGHT);
    }
    void CheckSession()
    {
        int session = Joust_ReadMem8(sessionAddress);
        // A change from 0 to 1 logs a start. A change from 1 to 0 reads the score at scoreAddress
        // and ends the session; other values only update lastSession.
        if (session == 1 && lastSession == 0)
            Debug.Log("Joust session started");
        else if (session == 0 && lastSession == 1)
            EndSession(ReadScore(Joust_ReadMem8, scoreAddress), ReportScore, ReadHighScoreTable);
        lastSession = session;
    }

    void ReportScore(int score)
    {
        ReportSessionScore(score);
    }

    public override void HideControls(bool hideControls)
    {
        base.HideControls(hideControls);
    }
    public override void ConnectControls()
    {
        base.ConnectControls();
        UIButton button = null;
        ReConnectButton("Button1", Button1Delegate, ref button);
    }
    public override void AddCoin()
    {
        // The coin goes in through the core's own call for slot 0; kJoustControlCoin is not set
        // here.
        Joust_AddCoin(0);
        base.AddCoin();
    }
    public override void PressStart()
    {
        Joust_PressStart(0);
    }
}
