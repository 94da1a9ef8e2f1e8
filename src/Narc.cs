using UnityEngine;
using System.Runtime.InteropServices;


public class Narc : EmuGameBase
{
    #region Control Constants

    /// <summary>
    /// Player 1 uses the low byte and player 2 the same layout shifted left by 8, e.g. Fire1 0x20
    /// becomes Fire2 0x2000.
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

    /// <summary>
    /// Cabinet inputs such as coins, service switches and starts use bits above the two player
    /// bytes.
    /// </summary>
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
    /// ANDing with this mask clears 0x10, 0x20, 0x1000 and 0x2000, which are crouch and fire for
    /// both players. All other bits are kept.
    /// </summary>
    const uint kControlClearFlag = 0xffffcfcfU;
    #endregion

    #region Member Variables
    JoystickInterface mJoystick = new JoystickInterface();
    /// <summary>
    /// Tracks whether a session is currently open so it is reported once.
    /// </summary>
    bool isSessionActive = false;
    #endregion Member Variables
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

    /// <summary>
    /// The native side fills size bytes from address, so data must be at least size long.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("__Internal")]
    static extern void Narc_ReadMemBlock([In] byte[] data,
                                         int address,
                                         int size);
    #endregion DLL Imports

    #region Controls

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
    void Button3Delegate(ref POINTER_INFO ptr)
    {
    }
    void Button4Delegate(ref POINTER_INFO ptr)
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
    #region EmuGameBase overrides

    public override void SetHighScoreTable(byte[] table)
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

    /// <summary>
    /// Every event maps to id -1 with no audio action.
    /// </summary>
    protected override void TranslateSoundEvent(int soundEvent, out int id, out EmuGameBase.AudioAction code)
    {
        id = -1;
        code = EmuGameBase.AudioAction.Ignore;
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
    #endregion EmuGameBase overrides
}
