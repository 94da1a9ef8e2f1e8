using UnityEngine;
using System.Runtime.InteropServices;

class Joust : EmuGameBase
{
    #region Constants
    /// <summary>
    /// Player 2 bits sit in the low byte and player 1 bits in the next byte up.
    /// </summary>
    const uint kJoustControlJoyLeft2 = 0x1U;
    const uint kJoustControlJoyRight2 = 0x2U;
    const uint kJoustControlFire2 = 0x4U;
    /// <summary>
    /// Each start constant sets two bits, e.g. 0x1010 is 0x1000 | 0x10, so both bits are written
    /// together.
    /// </summary>
    const uint kJoustControlStart2 = 0x1010U;
    const uint kJoustControlStart1 = 0x2020U;
    const uint kJoustControlJoyLeft1 = 0x100U;
    const uint kJoustControlJoyRight1 = 0x200U;
    const uint kJoustControlFire1 = 0x400U;
    const uint kJoustControlCoin = 0x100000U;

    const uint kChampionNameSize = 20;

    /// <summary>
    /// Emulated memory address read to track session state. The decimal and hex forms must stay
    /// equal.
    /// </summary>
    const int sessionAddress = 41104; // 0xa090
    #endregion Constants

    #region Member Variables
    JoystickInterface mJoystick = new JoystickInterface();
    /// <summary>
    /// Letter sequence kept as separate characters for comparison one at a time.
    /// </summary>
    char[] joustLetters = new char[] { 'j', 'o', 'u', 's', 't' };
    int lastSession = 0;
    #endregion Member Variables

    #region DLL imports
    /// <summary>
    /// Joust keeps a single native instance, so these calls take no handle.
    /// </summary>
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
    void UpdateJoystick()
    {
    }
    void Button1Delegate(ref POINTER_INFO ptr)
    {
    }
    void UpdateICadeJoystick()
    {
    }
    #endregion Controls

    #region Unity overrides

    void OnDestroy()
    {
    }
    #endregion Unity overrides

    public override void SetHighScoreTable(byte[] table)
    {
    }
    protected override void SetDefaultHighScoreTable()
    {
    }
    protected override void WriteEntryToTable(HighScores.HighScoreEntry entry, int index, byte[] hstable)
    {
    }
    protected override void WriteHighScoresTableToROM(HighScores.HighScoreEntry[] table)
    {
    }

    private void UploadHighScoresToGameCenter()
    {
    }

    public override void InitializeSounds()
    {
    }

    public override void InitializeInput()
    {
    }
    public override void UpdateInput()
    {
    }

    public override void UpdateEmulator()
    {
    }

    public override void UpdateAudio()
    {
    }
    public override void Render()
    {
    }
    void CheckSession()
    {
    }

    void ReportScore(int score)
    {
    }

    public override void HideControls(bool hideControls)
    {
    }
    public override void ConnectControls()
    {
    }
    public override void AddCoin()
    {
    }
    public override void PressStart()
    {
    }
}
