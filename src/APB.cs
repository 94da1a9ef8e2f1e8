using System;
using System.Runtime.InteropServices;
using UnityEngine;

internal class APB : EmuGameBase
{
    /// <summary>
    /// Control values are single-bit flags, so several can be ORed into the one UInt32 passed to
    /// APB_UpdateControls.
    /// </summary>
    const UInt32 kAPBControlFire1 = 0x0002;
    const UInt32 kAPBControlRadar1 = 0x0004;
    const UInt32 kAPBControlSiren1 = 0x0008;
    const Int32 kAPBSteerScale = 2;

    /// <summary>
    /// Upper bound on the layer textures held in mLayer; APB_Render draws one layer per call,
    /// chosen by layerID.
    /// </summary>
    const UInt32 kMaxLayers = 3;

    /// <summary>
    /// Paired with the kernel width below. Both are in seconds, and an interval of 1/60 s matches
    /// one sample per 60 Hz frame.
    /// </summary>
    const float kAccelerometerUpdateInterval = 1.0f / 60.0f;
    const float kLowPassKernelWidthInSeconds = 1.0f;
    
    /* emulator DLL interface */
    [DllImport("__Internal")]
    private static extern bool APB_Initialize(int texWidth, int texHeight);
    [DllImport("__Internal")]
    private static extern void APB_Dispose();
    [DllImport("__Internal")]
    private static extern void APB_SkipStartup();
    [DllImport("__Internal")]
    private static extern bool APB_InitializeCPU();
    [DllImport("__Internal")]
    private static extern void APB_Render(int textureID, int layerID, int texWidth, int texHeight);
    [DllImport("__Internal")]
    private static extern void APB_RunForOneFrame();
    [DllImport("__Internal")]
    private static extern void APB_UpdateControls(int player, UInt32 controls);
    [DllImport("__Internal")]
    private static extern void APB_GetHighScoreTable([In] Byte[] table);
    [DllImport("__Internal")]
    private static extern void APB_SetHighScoreTable([In] Byte[] table);
    [DllImport("__Internal")]
    private static extern void APB_UpdatePedal(int player, float pos);
    [DllImport("__Internal")]
    private static extern void APB_UpdateWheel(int player, int down);
    [DllImport("__Internal")]
    private static extern void APB_AddCoin(int player);
    [DllImport("__Internal")]
    private static extern void APB_PressStart(int player);
    [DllImport("__Internal")]
    private static extern void APB_GetPlayedSounds([In] Int32[] applicationSounds, int size);

    // support for swapped ROMs off of disk
    [DllImport("__Internal")]
    private static extern bool APB_LoadAlphaRom([In] Byte[] data, int size);
    [DllImport("__Internal")]
    private static extern bool APB_LoadPlayfieldRom([In] Byte[] data, int size);
    [DllImport("__Internal")]
    private static extern bool APB_LoadFixedCPU([In] Byte[] data, int size);
    [DllImport("__Internal")]
    private static extern bool APB_LoadPagedRom([In] Byte[] data, int size);
    [DllImport("__Internal")]
    private static extern bool APB_LoadMobRom([In] Byte[] data, int size);

    // for reading API
    [DllImport("__Internal")]
    private static extern bool APB_ReadMemBlock([In] Byte[] data, int address, int size);
    [DllImport("__Internal")]
    private static extern bool APB_WriteMem8(Byte data, int address);

    int mWheelPos = 0;
    float mPedalPos = 0;
    JoystickInterface mJoystick;
    bool isTouchpad = false;
    protected Texture2D[] mLayer;

    /// <summary>
    /// Smoothing factor for accelerometer input. It is derived from the two timing constants above.
    /// </summary>
    private float mLowPassFilterFactor;

    private void UpdateJoystick()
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

    void GasPedalDelegate(ref POINTER_INFO ptr)
    {
    }

    public void PushGasPedal(float newValue)
    {
    }

    private void UpdateICadeJoystick()
    {
    }

    void OnDestroy()
    {
    }

    public override void SetHighScoreTable(byte[] table)
    {
    }

    public override void InitializeInput()
    {
    }
    public override void InitializeSounds()
    {
    }
    public override void InitializeFPS()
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

    void ReportScore(int score)
    {
    }

    void CheckSession()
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

    void ResetScore()
    {
    }

    int lastMusicId = 0;
    /// <summary>
    /// Every emulator sound event is passed through unchanged as a plain Play of the same id.
    /// </summary>
    protected override void TranslateSoundEvent(int soundEvent, out int id, out EmuGameBase.AudioAction code)
    {
        id = soundEvent;
        code = EmuGameBase.AudioAction.Play;
    }
}
