using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// R.B. Tapper wrapper, encapsulates the interface to the raw C emulation (MAME) and
/// provides a unified interface.
/// </summary>
public class RBTapper : EmuGameBase
{
	#region Control Constants
	/// <summary>
	/// Coin and start bits sit in the low byte and player 1's joystick and fire bits from 0x100
	/// upward.
	/// </summary>
	const uint kRBTapperControlCoin = 0x1U;
	const uint kRBTapperControlStart1 = 0x4U;
	const uint kRBTapperControlStart2 = 0x8U;

	const uint kRBTapperControlJoyRight1 = 0x100U;
	const uint kRBTapperControlJoyLeft1 = 0x200U;
	const uint kRBTapperControlJoyDown1 = 0x400U;
	const uint kRBTapperControlJoyUp1 = 0x800U;
	const uint kRBTapperControlFire1 = 0x1000U;
	#endregion

    #region Member Variables
    /// <summary>
    /// Stick deflection threshold. Values below 0.5 in magnitude count as centred.
    /// </summary>
    const float deadspace = 0.5f;
    Joystick mJoystick = new Joystick();
    /// <summary>
    /// Previous lives count, compared each check to detect a change.
    /// </summary>
    int lastLives = 0;
    #endregion Member Variables

    #region DLL Calls
    [System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern bool RBTapper_Initialize(int texWidth, int texHeight);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void RBTapper_Dispose();

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void RBTapper_SkipStartup();

	/// <summary>
	/// Unlike the other wrappers, these ROM loaders take no size, so each array must already be the
	/// length the native side expects.
	/// </summary>
	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern bool RBTapper_InitTiles([In] byte[] data);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern bool RBTapper_InitSprites([In] byte[] data);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern bool RBTapper_InitProgram([In] byte[] data);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void RBTapper_Render(int textureID, int texWidth, int texHeight);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void RBTapper_RunForOneFrame();
	
	[System.Runtime.InteropServices.DllImport ("__Internal")]
    private static extern void RBTapper_UpdateControls(int player, uint controls);
	
	[System.Runtime.InteropServices.DllImport ("__Internal")]
    private static extern void RBTapper_GetHighScoreTable([In] byte[] table);
	
	[System.Runtime.InteropServices.DllImport ("__Internal")]
    private static extern void RBTapper_SetHighScoreTable([In] byte[] table);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void RBTapper_AddCoin(int player);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void RBTapper_PressStart(int player);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void RBTapper_GetPlayedSounds(
		[In] int[] data, 
		int size);

	/// <summary>
	/// The native side fills size bytes from address, so data must be at least size long.
	/// </summary>
	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void RBTapper_ReadMemBlock([In] byte[] data,
	                                                 int address,
	                                                 int size);
    #endregion

    #region Controls
    void UpdateJoystick()
    {
    }
    void ProcessXAxis()
    {
    }
    void ProcessYAxis()
    {
    }
    void Button1Delegate(ref POINTER_INFO ptr)
    {
    }
    void ButtonUpDelegate(ref POINTER_INFO ptr)
    {
    }
    void ButtonDownDelegate(ref POINTER_INFO ptr)
    {
    }
    void ButtonLeftDelegate(ref POINTER_INFO ptr)
    {
    }
    void ButtonRightDelegate(ref POINTER_INFO ptr)
    {
    }
    #endregion

    #region EmuGameBase overrides

    private void SetLayersToColor(SpriteRoot[] array, Color newColor)
    {
    }

    void UpdateICadeJoystick()
    {
    }
    void OnDestroy()
    {
    }

	public override void SetHighScoreTable(byte[] table)
	{
	}

	public override void InitializeInput ()
	{
	}
	public override void InitializeSounds ()
	{
	}
	public override void InitializeFPS ()
	{
		base.InitializeFPS ();
	}

	public override void UpdateInput ()
	{
	}
	public override void UpdateEmulator ()
	{
	}
	public override void UpdateAudio ()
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
	public override void HideControls (bool hideControls)
	{
	}
	public override void ConnectControls ()
	{
	}
	public override void AddCoin ()
	{
	}
	public override void PressStart ()
	{
	}
	#endregion EmuGameBase overrides

	/// <summary>
	/// Every event maps to id -1 with no audio action.
	/// </summary>
	protected override void TranslateSoundEvent(int soundEvent, 
	                                            out int id, 
	                                            out AudioAction code)
	{
		id = -1;
		code = AudioAction.Ignore;
	}
}
