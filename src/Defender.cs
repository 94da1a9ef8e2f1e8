using System;
using System.Runtime.InteropServices;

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
    /// <summary>
    /// This bit sits above 16 bits, so control words must stay 32-bit (UInt32).
    /// </summary>
    const uint kDefenderControlJoyUp = 0x10000;
    /// <summary>
    /// Every control bit except Thrust, which leaves Thrust out of whatever is cleared with this
    /// mask. ORed together the mask is 0x110FD.
    /// </summary>
    const uint kDefenderControlClearFlag = (kDefenderControlFire | kDefenderControlSmartBomb | kDefenderControlHyperspace | kDefenderControlStart2 | kDefenderControlStart1 | kDefenderControlReverse | kDefenderControlJoyDown | kDefenderControlCoin | kDefenderControlJoyUp);
    const float deadspace = 0.5f;
    const int sessionAddress = 0xA184;
    const int explosionTimer = 0xA001;

    // Defender Specific
    Joystick mJoystick;
    bool sessionStarted = false;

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
	/// <summary>
	/// Reads one byte of emulated memory. sessionAddress and explosionTimer are addresses in that
	/// space.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern Byte Defender_ReadMem8(int inAddress);

    /// <summary>
    /// Raised for the player dying in Defender.
    /// </summary>
    public delegate void DefenderPlayerDiedHandler();

    /// <summary>
    /// The event is static, so it outlives any instance. Subscribers must unsubscribe, or they stay
    /// referenced after their object is destroyed.
    /// </summary>
    public static event DefenderPlayerDiedHandler PlayerDied;

    private void UpdateJoystick()
    {
    }


    private void ProcessJoystickXAxis()
    {
    }

    private void ProcessJoystickYAxis()
    {
    }


    private void Button1Delegate(ref POINTER_INFO ptr)
    {
    }

    private void Button2Delegate(ref POINTER_INFO ptr)
    {
    }

    private void Button3Delegate(ref POINTER_INFO ptr)
    {
    }

    private void Button4Delegate(ref POINTER_INFO ptr)
    {
    }

    private void Button5Delegate(ref POINTER_INFO ptr)
    {
    }

    private void UpdateICadeJoystick()
    {
    }

    private void OnDestroy()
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

    public override void InitializeInput()
    {
    }

    public override void InitializeSounds()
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


    public override void ConnectControls()
    {
    }


    // Hide / Show Controls
    public override void HideControls(bool hideControls)
    {
    }

    public override void AddCoin()
    {
    }

    public override void PressStart()
    {
    }

    #region sound method
    protected override void TranslateSoundEvent(int soundEvent, out int id, out EmuGameBase.AudioAction code)
    {
		// Each emulator sound event is used as the sound id and played as-is.
		code = EmuGameBase.AudioAction.Play;
		id = soundEvent;
    }
    #endregion
}
