/*
 * Wraps a native NARC core behind EmuGameBase for a two-player cabinet whose controls all travel
 * in one 32-bit word. Player input is written with player-1 constants moved to the selected
 * character's byte by PlayerBits, and the whole word is sent for slot 0 each frame. After each
 * frame, an eight-byte block at sessionAddress gives the session flag and score. The ASCII
 * high-score table is read back before the core is disposed.
 */
using UnityEngine;
using System.Runtime.InteropServices;


public class Narc : EmuGameBase
{
    #region Control Constants

    /// <summary>
    /// Player 1 uses the low byte and player 2 the same layout one byte higher; the coins, service
    /// switches, starts and door bits sit above both.
    /// </summary>
    const uint kControlJoyUp1 = 0x1U;
    const uint kControlJoyDown1 = 0x2U;
    const uint kControlJoyLeft1 = 0x4U;
    const uint kControlJoyRight1 = 0x8U;
    const uint kControlCrouch1 = 0x10U;
    const uint kControlFire1 = 0x20U;
    const uint kControlJump1 = 0x40U;
    const uint kControlRocket1 = 0x80U;

    const uint kControlJoyUp2 = 0x100U;
    const uint kControlJoyDown2 = 0x200U;
    const uint kControlJoyLeft2 = 0x400U;
    const uint kControlJoyRight2 = 0x800U;
    const uint kControlCrouch2 = 0x1000U;
    const uint kControlFire2 = 0x2000U;
    const uint kControlJump2 = 0x4000U;
    const uint kControlRocket2 = 0x8000U;

    const uint kControlCoinLeft1 = 0x10000U;
    const uint kControlCoinRight1 = 0x20000U;
    const uint kControlCoinCenter = 0x40000U;
    const uint kControlSlam = 0x80000U;
    const uint kControlAdvance = 0x100000U;
    const uint kControlFreeze = 0x200000U;
    const uint kControlXCoin = 0x800000U;

    const uint kControlStart1 = 0x1000000U;
    const uint kControlStart2 = 0x2000000U;

    const uint kControlDoor = 0x8000000U;

    /// <summary>
    /// The complement is 0x3030, so this mask clears crouch and fire for both players (0x10 | 0x20
    /// and 0x1000 | 0x2000).
    /// </summary>
    const uint kControlClearFlag = 0xffffcfcfU;
    #endregion

    #region Member Variables
    JoystickInterface mJoystick = new JoystickInterface();
    /// <summary>
    /// The session state from the previous frame, which CheckSession compares to find a start or an
    /// end.
    /// </summary>
    bool isSessionActive = false;
    /// <summary>
    /// The session flag, then the session's score (4 bytes little-endian) at sessionAddress + 4.
    /// </summary>
    const int sessionAddress = 0x7000;
    #endregion Member Variables

    public Narc()
    {
        GameName = "narc";
        // Ten entries of three ASCII initials and a 24-bit score.
        kHighScoreEntrySize = 6;
        mNumHighScoreEntries = 10;
    }

    // A control bit moved to the selected character's player: player 2's byte sits above player 1's.
    uint PlayerBits(uint player1Bits)
    {
        // Example: with SelectedCharacter 1, kControlFire1 (0x20) becomes 0x2000, which is
        // kControlFire2. Only characters 0 and 1 land on player bytes.
        return player1Bits << (8 * SelectedCharacter);
    }
    #region DLL Imports
    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern bool Narc_Initialize(int texWidth, int texHeight);

    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void Narc_Dispose();

    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void Narc_SkipStartup();

    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern bool Narc_InitializeCPU();

    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void Narc_Render(int textureID, int texWidth, int texHeight);

    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void Narc_RunForOneFrame();

    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void Narc_UpdateControls(int player, uint controls);

    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void Narc_GetHighScoreTable([In] byte[] table);

    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void Narc_SetHighScoreTable([In] byte[] table);

    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern bool Narc_InitializeEerom([In] byte[] data, int size);

    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern bool Narc_InitializeImageRom([In] byte[] data, int size);

    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern bool Narc_InitializeRom([In] byte[] data, int size);

    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void Narc_AddCoin(int player);

    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void Narc_PressStart(int player);

    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void Narc_GetPlayedSounds([In] int[] data, int size);

    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void Narc_ReadMemBlock([In] byte[] data,
                                         int address,
                                         int size);
    #endregion DLL Imports

    #region Controls

    void UpdateJoystick()
    {
        // The selected player's four direction bits are cleared first, so a released stick drops
        // them; the other player's bits are left as they are.
        mControlFlags &= ~PlayerBits(kControlJoyUp1 | kControlJoyDown1 | kControlJoyLeft1 | kControlJoyRight1);
        ProcessJoystickXAxis();
        ProcessJoystickYAxis();
    }
    void ProcessJoystickXAxis()
    {
        if (mJoystick.position.x < -0.5f)
            mControlFlags |= PlayerBits(kControlJoyLeft1);
        else if (mJoystick.position.x > 0.5f)
            mControlFlags |= PlayerBits(kControlJoyRight1);
    }

    void ProcessJoystickYAxis()
    {
        if (mJoystick.position.y > 0.5f)
            mControlFlags |= PlayerBits(kControlJoyUp1);
        else if (mJoystick.position.y < -0.5f)
            mControlFlags |= PlayerBits(kControlJoyDown1);
    }

    /// <summary>
    /// Each on-screen button drives the selected player's bit through PlayerBits.
    /// </summary>
    void Button1Delegate(ref POINTER_INFO ptr)
    {
        SetButton(ptr, PlayerBits(kControlFire1));
    }
    void Button2Delegate(ref POINTER_INFO ptr)
    {
        SetButton(ptr, PlayerBits(kControlJump1));
    }
    void Button3Delegate(ref POINTER_INFO ptr)
    {
        SetButton(ptr, PlayerBits(kControlCrouch1));
    }
    void Button4Delegate(ref POINTER_INFO ptr)
    {
        SetButton(ptr, PlayerBits(kControlRocket1));
    }
    /// <summary>
    /// The iCade keys cover fire ('y') and crouch ('h'); jump and rocket have no iCade key.
    /// </summary>
    void UpdateICadeJoystick()
    {
        UpdateICadeDirections(PlayerBits(kControlJoyUp1), PlayerBits(kControlJoyDown1), PlayerBits(kControlJoyLeft1), PlayerBits(kControlJoyRight1));
        if (iCade.GetKey('y'))
            mControlFlags |= PlayerBits(kControlFire1);
        if (iCade.GetKey('h'))
            mControlFlags |= PlayerBits(kControlCrouch1);
    }
    #endregion Controls
    #region Unity overrides
    void OnDestroy()
    {
        if (mInitialized)
            ReadHighScoreTable();
        Narc_Dispose();
        base.OnDestroy();
    }
    #endregion Unity overrides
    #region EmuGameBase overrides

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
        Narc_SetHighScoreTable(BuildHighScoreTable(table));
    }

    void ReadHighScoreTable()
    {
        ReadHighScoreTable(Narc_GetHighScoreTable);
    }

    public override void InitializeSounds()
    {
        NeedsSound = true;
    }
    public override void InitializeInput()
    {
        byte[] eerom = LoadRom("eerom.rom");
        byte[] image = LoadRom("image.rom");
        byte[] program = LoadRom("program.rom");
        if (eerom == null || image == null || program == null)
        {
            Debug.LogError("NARC not started");
            return;
        }
        // The order is core, CPU, EEROM, image ROM, then program ROM; the first false result stops
        // the chain.
        mInitialized = Narc_Initialize(TEXTURE_WIDTH, TEXTURE_HEIGHT) && Narc_InitializeCPU() && Narc_InitializeEerom(eerom, eerom.Length)
            && Narc_InitializeImageRom(image, image.Length) && Narc_InitializeRom(program, program.Length);
        if (!mInitialized)
            return;
        Narc_SkipStartup();
        Debug.Log("NARC core started");
    }
    public override void UpdateInput()
    {
        UpdateJoystick();
        UpdateICadeJoystick();
        // Both players' bits are in the one word, so the slot argument is always 0. After the
        // send, the mask below also drops crouch and fire for both players through
        // kControlClearFlag. The direction bits are rebuilt by UpdateJoystick every frame.
        Narc_UpdateControls(0, mControlFlags);
        // The coin and start switches are pressed for one frame.
        mControlFlags &= kControlClearFlag & ~(kControlCoinLeft1 | kControlCoinRight1 | kControlStart1 | kControlStart2);
    }
    public override void UpdateEmulator()
    {
        Narc_RunForOneFrame();
        CheckSession();
    }

    public override void UpdateAudio()
    {
        Narc_GetPlayedSounds(mEmuSoundEvents, mMaxSoundEvents);
        PlayAudio();
    }

    public override void Render()
    {
        Narc_Render(mGameScreen.GetNativeTextureID(), TEXTURE_WIDTH, TEXTURE_HEIGHT);
    }

    void CheckSession()
    {
        // Byte 0 holds the flag and bytes 4 to 7 the score; BitConverter reads those four bytes in
        // the machine's byte order.
        byte[] state = new byte[8];
        Narc_ReadMemBlock(state, sessionAddress, state.Length);
        bool session = state[0] != 0;
        // Any nonzero flag counts as active, so only a change between zero and nonzero ends or
        // starts a session.
        if (session && !isSessionActive)
            Debug.Log("NARC session started");
        else if (!session && isSessionActive)
            EndSession(System.BitConverter.ToInt32(state, 4), ReportScore, ReadHighScoreTable);
        isSessionActive = session;
    }

    void ReportScore(int score)
    {
        ReportSessionScore(score);
    }

    protected override void TranslateSoundEvent(int soundEvent, out int id, out EmuGameBase.AudioAction code)
    {
        id = -1;
        code = EmuGameBase.AudioAction.Ignore;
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
        ReConnectButton("Button2", Button2Delegate, ref button);
        ReConnectButton("Button3", Button3Delegate, ref button);
        ReConnectButton("Button4", Button4Delegate, ref button);
    }
    public override void AddCoin()
    {
        // The coin is given both through the core call and as a switch bit for one frame: the left
        // switch for character 0, the right one otherwise.
        Narc_AddCoin(SelectedCharacter);
        mControlFlags |= SelectedCharacter == 0 ? kControlCoinLeft1 : kControlCoinRight1;
        base.AddCoin();
    }
    public override void PressStart()
    {
        // As with the coin, start is sent to the core and its switch bit is set for one frame.
        Narc_PressStart(SelectedCharacter);
        mControlFlags |= SelectedCharacter == 0 ? kControlStart1 : kControlStart2;
    }
    #endregion EmuGameBase overrides
}
