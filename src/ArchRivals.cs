/*
 * Wraps a native core reached through a handle, mGameUnit, which ArchRivals_Initialize returns and
 * every other core call takes. InitializeInput loads a program ROM and a graphics ROM into it.
 * Each base-class step then sends the control bits, runs a frame, plays its sounds and draws a
 * background and a foreground texture. Control bits are written as player 1's and shifted to the
 * selected character's player by PlayerBits. The session flag, the score and the high-score table
 * are all read and written through the core's memory-block calls.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class ArchRivals : EmuGameBase 
{
    /// <summary>
    /// Both players have bit sets of the same shape: each player-2 bit is its player-1 bit shifted
    /// left by 6, so Shoot1 0x100 becomes Shoot2 0x4000.
    /// </summary>
    const uint kControlCoin1 = 0x00001;
    const uint kControlCoin2 = 0x00002;
    const uint kControlStart1 = 0x00004;
    const uint kControlStart2 = 0x00008;
    const uint kControlJoyRight1 = 0x00010;
    const uint kControlJoyLeft1	= 0x00020;
    const uint kControlJoyDown1	= 0x00040;
    const uint kControlJoyUp1 = 0x00080;
    const uint kControlShoot1 = 0x00100;
    const uint kControlPass1 = 0x00200;
    const uint kControlJoyRight2 = 0x00400;
    const uint kControlJoyLeft2 = 0x00800;
    const uint kControlJoyDown2 = 0x01000;
    const uint kControlJoyUp2 = 0x02000;
    const uint kControlShoot2 = 0x04000;
    const uint kControlPass2 = 0x08000;

    /// <summary>
    /// Read each input step; an axis past plus or minus 0.5 sets a direction bit.
    /// </summary>
    Joystick mJoystick;

    // Base and foreground textures for this game
    protected Texture2D mGameScreenBackground;
    protected Texture2D mGameScreenForeground;

    bool isSessionActive = false;
    /// <summary>
    /// The session flag, then the session's score (4 bytes little-endian) at sessionAddress + 4, and
    /// the high score table, in emulated memory.
    /// </summary>
    const int sessionAddress = 0x6000;
    const int highScoreAddress = 0x6100;

    public ArchRivals()
    {
        GameName = "arcrival";
        // Ten entries of three ASCII initials and a 24-bit score.
        kHighScoreEntrySize = 6;
        mNumHighScoreEntries = 10;
        // One default name per entry, ten in all, used by SetDefaultHighScoreTable.
        mDefaultInitials = new string[] { "MOH", "TON", "LAR", "BRU", "ZIG", "GEO", "RAN", "DOU", "JOE", "MAR" };
    }

    // A control bit moved to the selected character's player: player 2's bits sit 6 above player 1's.
    uint PlayerBits(uint player1Bits)
    {
        // With SelectedCharacter 1, JoyLeft1 0x20 becomes 0x800, which is JoyLeft2; with 0 the
        // bits pass unchanged. Only 0 and 1 land on defined bits.
        return player1Bits << (6 * SelectedCharacter);
    }

    /* emulator DLL interface */
    [DllImport("__Internal")]
    private static extern IntPtr ArchRivals_Initialize(int texWidth, int texHeight);
    [DllImport("__Internal")]
    private static extern void ArchRivals_Dispose(IntPtr gameUnit);
    [DllImport("__Internal")]
    private static extern void ArchRivals_SkipStartup(IntPtr gameUnit);
    [DllImport("__Internal")]
	private static extern bool ArchRivals_InitializeRom(IntPtr gameUnit, [In] Byte[] data, int size);
    [DllImport("__Internal")]
	private static extern bool ArchRivals_InitializeGfx(IntPtr gameUnit, [In] Byte[] data, int size);
    [DllImport("__Internal")]
    private static extern void ArchRivals_RenderBackground(IntPtr gameUnit, int textureID, int texWidth, int texHeight);
    [DllImport("__Internal")]
    private static extern void ArchRivals_RenderForeground(IntPtr gameUnit, int textureID, int texWidth, int texHeight);
    [DllImport("__Internal")]
    private static extern void ArchRivals_RunForOneFrame(IntPtr gameUnit);
    [DllImport("__Internal")]
	private static extern void ArchRivals_UpdateControls(IntPtr gameUnit, int player, UInt32 controls);
    [DllImport("__Internal")]
	private static extern void ArchRivals_AddCoin(IntPtr gameUnit, int player);
    [DllImport("__Internal")]
	private static extern void ArchRivals_PressStart(IntPtr gameUnit, int player);
	[DllImport("__Internal")]
	private static extern void ArchRivals_GetPlayedSounds(IntPtr gameUnit, [In] Int32[] data, int size);
	[DllImport("__Internal")]
	private static extern void ArchRivals_ReadMemBlock(IntPtr gameUnit, [In] Byte[] data, int address, int size);
	[DllImport("__Internal")]
	private static extern void ArchRivals_WriteMemBlock(IntPtr gameUnit, [In] Byte[] data, int address, int size);

	void UpdateJoystick()
    {
        ProcessJoystickXAxis();
        ProcessJoystickYAxis();
    }

    void ProcessJoystickXAxis()
    {
        // The else-if sets at most one of left and right; positions from -0.5 to 0.5 set nothing.
        if (mJoystick.position.x < -0.5f)
            mControlFlags |= PlayerBits(kControlJoyLeft1);
        else if (mJoystick.position.x > 0.5f)
            mControlFlags |= PlayerBits(kControlJoyRight1);
    }

    void ProcessJoystickYAxis()
    {
        // Up is checked first, so at most one of up and down is set; exactly 0.5 sets neither.
        if (mJoystick.position.y > 0.5f)
            mControlFlags |= PlayerBits(kControlJoyUp1);
        else if (mJoystick.position.y < -0.5f)
            mControlFlags |= PlayerBits(kControlJoyDown1);
    }

    void Button1Delegate(ref POINTER_INFO ptr)
    {
        SetButton(ptr, PlayerBits(kControlShoot1));
    }

    void Button2Delegate(ref POINTER_INFO ptr)
    {
        SetButton(ptr, PlayerBits(kControlPass1));
    }

    /// <summary>
    /// The iCade directions and buttons go to the same selected player as the touch controls.
    /// </summary>
    void UpdateICadeJoystick()
    {
        UpdateICadeDirections(PlayerBits(kControlJoyUp1), PlayerBits(kControlJoyDown1), PlayerBits(kControlJoyLeft1), PlayerBits(kControlJoyRight1));
        if (iCade.GetKey('y'))
            mControlFlags |= PlayerBits(kControlShoot1);
        if (iCade.GetKey('h'))
            mControlFlags |= PlayerBits(kControlPass1);
    }

    void OnDestroy()
    {
        // The table is read before the core is disposed, and the handle is then zeroed so no later
        // call reaches the freed core.
        if (mInitialized)
            ReadHighScoreTable();
        ArchRivals_Dispose(mGameUnit);
        mGameUnit = IntPtr.Zero;
        base.OnDestroy();
    }

    public override void InitializeSounds()
    {
        NeedsSound = true;
    }

    public override void InitializeInput()
    {
        mJoystick = new Joystick();
        mGameScreenBackground = new Texture2D(TEXTURE_WIDTH, TEXTURE_HEIGHT);
        mGameScreenForeground = new Texture2D(TEXTURE_WIDTH, TEXTURE_HEIGHT);
        byte[] program = LoadRom("program.rom");
        byte[] gfx = LoadRom("gfx.rom");
        if (program == null || gfx == null)
        {
            Debug.LogError("Arch Rivals not started");
            return;
        }
        // A zero handle means the core could not be created; the && chain then skips both ROM
        // loads and leaves mInitialized false.
        mGameUnit = ArchRivals_Initialize(TEXTURE_WIDTH, TEXTURE_HEIGHT);
        mInitialized = mGameUnit != IntPtr.Zero && ArchRivals_InitializeRom(mGameUnit, program, program.Length)
            && ArchRivals_InitializeGfx(mGameUnit, gfx, gfx.Length);
        if (!mInitialized)
            return;
        ArchRivals_SkipStartup(mGameUnit);
        Debug.Log("Arch Rivals core started");
    }

    public override void InitializeFPS()
    {
        base.InitializeFPS();
    }


    public override void SetHighScoreTable(byte[] table)
    {
        SetAsciiHighScoreTable(table);
    }

    protected override void SetDefaultHighScoreTable()
    {
        // Scores run 100, 92, 84 and so on, down to 100 - 9*8 = 28 for the tenth entry.
        FillDefaultHighScoreTable(100, 8);
    }

    protected override void WriteEntryToTable(HighScores.HighScoreEntry entry, int index, byte[] hstable)
    {
        WriteAsciiEntry(entry, index, hstable);
    }

    // The table lives in the core's memory at highScoreAddress.
    protected override void WriteHighScoresTableToROM(HighScores.HighScoreEntry[] table)
    {
        // Writes 60 bytes, ten entries of six, at 0x6100 in the core's memory.
        byte[] hstable = BuildHighScoreTable(table);
        ArchRivals_WriteMemBlock(mGameUnit, hstable, highScoreAddress, hstable.Length);
    }

    void ReadHighScoreTable()
    {
        // Reads the same 60 bytes back; the lambda supplies the handle and address that the base
        // method's one-argument callback has no room for.
        ReadHighScoreTable(table => ArchRivals_ReadMemBlock(mGameUnit, table, highScoreAddress, table.Length));
    }

    /**
     * "2,5,2,7"
     * "score,shooter,steals,rebounds"
     */
    public static void Parse(string archRivalsString, out int score, out int shotPercent, out int steals, out int rebounds)
    {
        // Needs at least four comma-separated integers. Fewer fields throw
        // IndexOutOfRangeException, and a field that is not a number makes int.Parse throw
        // FormatException.
        string[] stats = archRivalsString.Split(',');
        score = int.Parse(stats[0]);
        shotPercent = int.Parse(stats[1]);
        steals = int.Parse(stats[2]);
        rebounds = int.Parse(stats[3]);
    }

    public override void UpdateInput()
    {
        // Touch-button bits survive between steps; stick and iCade bits are added for this call
        // only.
        uint held = mControlFlags;
        UpdateJoystick();
        UpdateICadeJoystick();
        // The player argument is always 0, because the selected player is already encoded in the
        // shifted bits.
        ArchRivals_UpdateControls(mGameUnit, 0, mControlFlags);
        mControlFlags = held;
    }

    public override void UpdateEmulator()
    {
        ArchRivals_RunForOneFrame(mGameUnit);
        CheckSession();
    }

    public override void UpdateAudio()
    {
        ArchRivals_GetPlayedSounds(mGameUnit, mEmuSoundEvents, mMaxSoundEvents);
        PlayAudio();
    }

    public override void Render()
    {
        // Both layers are redrawn every frame, background first.
        ArchRivals_RenderBackground(mGameUnit, mGameScreenBackground.GetNativeTextureID(), TEXTURE_WIDTH, TEXTURE_HEIGHT);
        ArchRivals_RenderForeground(mGameUnit, mGameScreenForeground.GetNativeTextureID(), TEXTURE_WIDTH, TEXTURE_HEIGHT);
    }

    void CheckSession()
    {
        byte[] state = new byte[8];
        // Byte 0 is the session flag and bytes 4 to 7 the score. A session ends, and its scores
        // are saved, only when the flag goes from nonzero to zero.
        ArchRivals_ReadMemBlock(mGameUnit, state, sessionAddress, state.Length);
        bool session = state[0] != 0;
        if (session && !isSessionActive)
            Debug.Log("Arch Rivals session started");
        else if (!session && isSessionActive)
            EndSession(BitConverter.ToInt32(state, 4), ReportScore, ReadHighScoreTable);
        isSessionActive = session;
    }

    void ReportScore(int score)
    {
        ReportSessionScore(score);
    }

    // Hide / Show Controls
    public override void HideControls(bool hideControls)
    {
        base.HideControls(hideControls);
    }

    public override void ConnectControls()
    {
        base.ConnectControls();
        UIButton button = null;
        ReConnectButton("Button1", Button1Delegate, ref button);
        ReConnectButton("Button2", Button2Delegate, ref button);
    }

    public override void AddCoin()
    {
        // Coin and start go to the selected character's player slot.
        ArchRivals_AddCoin(mGameUnit, SelectedCharacter);
        base.AddCoin();
    }

    public override void PressStart()
    {
        ArchRivals_PressStart(mGameUnit, SelectedCharacter);
    }
}
