/*
 * Runs a native core that exposes one global game. InitializeInput loads a base ROM and a bank
 * ROM, and each base-class step sends controls, runs a frame, plays sounds and draws into the base
 * class's mGameScreen. A stick gives thrust and up or down, and five touch buttons give fire,
 * thrust, smart bomb, hyperspace and reverse. After each frame two values in emulated memory are
 * polled. When the session flag drops, the score is reported and the core's high-score table is
 * saved. When the explosion timer rises, the static PlayerDied event is raised.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class Defender : EmuGameBase
{
    const uint kDefenderControlFire = 0x0001;
    const uint kDefenderControlThrust = 0x0002;
    const uint kDefenderControlSmartBomb = 0x0004;
    const uint kDefenderControlHyperspace = 0x0008;
    const uint kDefenderControlStart2 = 0x0010;
    const uint kDefenderControlStart1 = 0x0020;
    const uint kDefenderControlReverse = 0x0040;
    const uint kDefenderControlJoyDown = 0x0080;
    const uint kDefenderControlCoin = 0x1000;
    const uint kDefenderControlJoyUp = 0x10000;
    /// <summary>
    /// Bits in this mask reach the core for a single input step and are then dropped in
    /// UpdateInput. Thrust is left out, so a held thrust button stays set until its release.
    /// </summary>
    const uint kDefenderControlClearFlag = (kDefenderControlFire | kDefenderControlSmartBomb | kDefenderControlHyperspace | kDefenderControlStart2 | kDefenderControlStart1 | kDefenderControlReverse | kDefenderControlJoyDown | kDefenderControlCoin | kDefenderControlJoyUp);
    /// <summary>
    /// Stick positions from -0.5 to 0.5 on either axis set nothing.
    /// </summary>
    const float deadspace = 0.5f;
    /// <summary>
    /// One byte, nonzero while a session runs.
    /// </summary>
    const int sessionAddress = 0xA184;
    /// <summary>
    /// Nonzero while the ship explodes; it is only read during a session.
    /// </summary>
    const int explosionTimer = 0xA001;
    /// <summary>
    /// The session's score, 4 bytes little-endian.
    /// </summary>
    const int scoreAddress = 0xA188;

    // Defender Specific
    Joystick mJoystick;
    bool sessionStarted = false;
    /// <summary>
    /// Whether explosionTimer showed the ship exploding last frame, so each death is raised once.
    /// </summary>
    bool shipExploding = false;

	/* emulator DLL interface */
	[DllImport ("__Internal")]
	private static extern bool Defender_Initialize(int texWidth, int texHeight);
	[DllImport ("__Internal")]
	private static extern void Defender_Dispose();
	[DllImport ("__Internal")]
	private static extern void Defender_SkipStartup();
	[DllImport ("__Internal")]
	private static extern bool Defender_InitializeMem();
	[DllImport ("__Internal")]
	private static extern bool Defender_InitializeCPU();
	[DllImport ("__Internal")]
	private static extern void Defender_Render(int textureID, int texWidth, int texHeight);
	[DllImport ("__Internal")]
	private static extern void Defender_RunForOneFrame();
	[DllImport ("__Internal")]
	private static extern void Defender_UpdateControls(int player, UInt32 controls);
	[DllImport ("__Internal")]
	private static extern void Defender_GetHighScoreTable([In] Byte[] table);
	[DllImport ("__Internal")]
	private static extern void Defender_SetHighScoreTable([In] Byte[] table);
	[DllImport ("__Internal")]
	private static extern bool Defender_InitializeBaseRom([In] Byte[] data, int size);
	[DllImport ("__Internal")]
	private static extern bool Defender_InitializeBankRom([In] Byte[] data, int size);
	[DllImport ("__Internal")]
	private static extern void Defender_AddCoin(int player);
	[DllImport ("__Internal")]
	private static extern void Defender_PressStart(int player);
	[DllImport ("__Internal")]
	private static extern void Defender_GetPlayedSounds([In] Int32[] data, int size);
	[DllImport ("__Internal")]
	private static extern Byte Defender_ReadMem8(int inAddress);

    public delegate void DefenderPlayerDiedHandler();

    /// <summary>
    /// Static, so handlers hear deaths from any Defender instance; CheckSession raises it once per
    /// explosion.
    /// </summary>
    public static event DefenderPlayerDiedHandler PlayerDied;

    public Defender()
    {
        GameName = "defender";
        // Eight entries of three ASCII initials and a 24-bit score.
        kHighScoreEntrySize = 6;
        mNumHighScoreEntries = 8;
        // Eight names for the eight entries, used by the default table.
        mDefaultInitials = new string[] { "DRJ", "SAM", "LED", "PGD", "CRB", "MRS", "SSR", "TMH" };
        // UpdateInput reads this mask to decide which bits last only one step.
        mControlClearFlags = kDefenderControlClearFlag;
    }

    private void UpdateJoystick()
    {
        ProcessJoystickXAxis();
        ProcessJoystickYAxis();
    }


    // The stick's X, pushed either way past the deadspace, thrusts; reverse is Button5.
    private void ProcessJoystickXAxis()
    {
        if (mJoystick.position.x < -deadspace || mJoystick.position.x > deadspace)
            mControlFlags |= kDefenderControlThrust;
    }

    private void ProcessJoystickYAxis()
    {
        // Up is checked first, so at most one of up and down is set; exactly 0.5 sets neither.
        if (mJoystick.position.y > deadspace)
            mControlFlags |= kDefenderControlJoyUp;
        else if (mJoystick.position.y < -deadspace)
            mControlFlags |= kDefenderControlJoyDown;
    }


    private void Button1Delegate(ref POINTER_INFO ptr)
    {
        SetButton(ptr, kDefenderControlFire);
    }

    private void Button2Delegate(ref POINTER_INFO ptr)
    {
        SetButton(ptr, kDefenderControlThrust);
    }

    private void Button3Delegate(ref POINTER_INFO ptr)
    {
        SetButton(ptr, kDefenderControlSmartBomb);
    }

    private void Button4Delegate(ref POINTER_INFO ptr)
    {
        SetButton(ptr, kDefenderControlHyperspace);
    }

    private void Button5Delegate(ref POINTER_INFO ptr)
    {
        SetButton(ptr, kDefenderControlReverse);
    }

    private void UpdateICadeJoystick()
    {
        // Left and right are passed as 0, so the a and d keys add nothing.
        UpdateICadeDirections(kDefenderControlJoyUp, kDefenderControlJoyDown, 0, 0);
        if (iCade.GetKey('y'))
            mControlFlags |= kDefenderControlFire;
        if (iCade.GetKey('h'))
            mControlFlags |= kDefenderControlThrust;
    }

    private void OnDestroy()
    {
        // The table is read before Defender_Dispose, while the core still holds it.
        if (mInitialized)
            ReadHighScoreTable();
        Defender_Dispose();
        base.OnDestroy();
    }


    public override void SetHighScoreTable(byte[] table)
    {
        SetAsciiHighScoreTable(table);
    }

    protected override void SetDefaultHighScoreTable()
    {
        // Scores run 21270, 19270 and so on, down to 21270 - 7*2000 = 7270 for the eighth entry.
        FillDefaultHighScoreTable(21270, 2000);
    }

    protected override void WriteEntryToTable(HighScores.HighScoreEntry entry, int index, byte[] hstable)
    {
        WriteAsciiEntry(entry, index, hstable);
    }

    protected override void WriteHighScoresTableToROM(HighScores.HighScoreEntry[] table)
    {
        Defender_SetHighScoreTable(BuildHighScoreTable(table));
    }

    void ReadHighScoreTable()
    {
        ReadHighScoreTable(Defender_GetHighScoreTable);
    }

    public override void InitializeInput()
    {
        mJoystick = new Joystick();
        byte[] baseRom = LoadRom("base.rom");
        byte[] bankRom = LoadRom("bank.rom");
        if (baseRom == null || bankRom == null)
        {
            Debug.LogError("Defender not started");
            return;
        }
        // Memory and CPU are set up before the ROMs go in; a failing step ends the chain and
        // leaves mInitialized false.
        mInitialized = Defender_Initialize(TEXTURE_WIDTH, TEXTURE_HEIGHT) && Defender_InitializeMem() && Defender_InitializeCPU()
            && Defender_InitializeBaseRom(baseRom, baseRom.Length) && Defender_InitializeBankRom(bankRom, bankRom.Length);
        if (!mInitialized)
            return;
        Defender_SkipStartup();
        Debug.Log("Defender core started");
    }

    public override void InitializeSounds()
    {
        NeedsSound = true;
    }

    public override void UpdateInput()
    {
        // Suppose fire is pressed and thrust is held: 0x0003 is sent, but held keeps only 0x0002.
        // Fire therefore reaches the core for one step per press, while thrust stays set until
        // release.
        uint held = mControlFlags & ~mControlClearFlags;
        UpdateJoystick();
        UpdateICadeJoystick();
        Defender_UpdateControls(0, mControlFlags);
        mControlFlags = held;
    }

    public override void UpdateEmulator()
    {
        Defender_RunForOneFrame();
        CheckSession();
    }

    public override void UpdateAudio()
    {
        Defender_GetPlayedSounds(mEmuSoundEvents, mMaxSoundEvents);
        PlayAudio();
    }

    public override void Render()
    {
        Defender_Render(mGameScreen.GetNativeTextureID(), TEXTURE_WIDTH, TEXTURE_HEIGHT);
    }


    void CheckSession()
    {
        // On the change from session to no session, ReadScore builds the score from four one-byte
        // reads at 0xA188.
        bool session = Defender_ReadMem8(sessionAddress) != 0;
        if (session && !sessionStarted)
            Debug.Log("Defender session started");
        else if (!session && sessionStarted)
            EndSession(ReadScore(Defender_ReadMem8, scoreAddress), ReportScore, ReadHighScoreTable);
        // The timer counts only during a session. PlayerDied fires on the change from not
        // exploding to exploding, so each death raises it once, and only when it has subscribers.
        bool exploding = session && Defender_ReadMem8(explosionTimer) != 0;
        if (exploding && !shipExploding && PlayerDied != null)
            PlayerDied();
        shipExploding = exploding;
        sessionStarted = session;
    }

    void ReportScore(int score)
    {
        ReportSessionScore(score);
    }


    public override void ConnectControls()
    {
        base.ConnectControls();
        UIButton button = null;
        ReConnectButton("Button1", Button1Delegate, ref button);
        ReConnectButton("Button2", Button2Delegate, ref button);
        ReConnectButton("Button3", Button3Delegate, ref button);
        ReConnectButton("Button4", Button4Delegate, ref button);
        ReConnectButton("Button5", Button5Delegate, ref button);
    }


    // Hide / Show Controls
    public override void HideControls(bool hideControls)
    {
        base.HideControls(hideControls);
    }

    public override void AddCoin()
    {
        // Coins go to player 0; the base call handles the first-coin cabinet fade.
        Defender_AddCoin(0);
        base.AddCoin();
    }

    public override void PressStart()
    {
        Defender_PressStart(0);
    }

    #region sound method
    protected override void TranslateSoundEvent(int soundEvent, out int id, out EmuGameBase.AudioAction code)
    {
		// Every event plays under its own id.
		code = EmuGameBase.AudioAction.Play;
		id = soundEvent;
    }
    #endregion
}
