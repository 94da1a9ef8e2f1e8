using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class ArchRivals : EmuGameBase 
{
    /// <summary>
    /// Player 2 bits are the player 1 bits shifted left by 6. For example, JoyRight1 0x10 &lt;&lt;
    /// 6 gives JoyRight2 0x400, and Pass1 0x200 &lt;&lt; 6 gives Pass2 0x8000.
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

    Joystick mJoystick;

    // Base and foreground textures for this game
    protected Texture2D mGameScreenBackground;
    protected Texture2D mGameScreenForeground;

    bool isSessionActive = false;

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
    /// <summary>
    /// Background and foreground are rendered into separate textures, each its own texWidth x
    /// texHeight.
    /// </summary>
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
	/// <summary>
	/// The caller allocates data; size must not exceed its length, or native code writes past the
	/// managed array.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void ArchRivals_GetPlayedSounds(IntPtr gameUnit, [In] Int32[] data, int size);
	[DllImport("__Internal")]
	private static extern void ArchRivals_ReadMemBlock(IntPtr gameUnit, [In] Byte[] data, int address, int size);
	/// <summary>
	/// Writes size bytes from data into emulated memory at address. Address and size must stay
	/// inside the emulated memory map.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void ArchRivals_WriteMemBlock(IntPtr gameUnit, [In] Byte[] data, int address, int size);

	void UpdateJoystick()
    {
    }

    void ProcessJoystickXAxis()
    {
    }

    void ProcessJoystickYAxis()
    {
    }

    void Button1Delegate(ref POINTER_INFO ptr)
    {
    }

    void Button2Delegate(ref POINTER_INFO ptr)
    {
    }

    void UpdateICadeJoystick()
    {
    }

    void OnDestroy()
    {
    }

    public override void InitializeSounds()
    {
    }

    public override void InitializeInput()
    {
    }

    public override void InitializeFPS()
    {
    }


    public override void SetHighScoreTable(byte[] table)
    {
    }

    protected override void SetDefaultHighScoreTable()
    {
    }

    protected override void WriteEntryToTable(HighScores.HighScoreEntry entry, int index, byte[] hstable)
    {
    }

    /**
     * "2,5,2,7"
     * "score,shooter,steals,rebounds"
     */
    public static void Parse(string archRivalsString, out int score, out int shotPercent, out int steals, out int rebounds)
    {
        score = 0;
        shotPercent = 0;
        steals = 0;
        rebounds = 0;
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

    // Hide / Show Controls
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
