using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Rampage wrapper, encapsulates the interface to the raw C emulation (MAME) and
/// provides a unified interface.
/// </summary>
class Rampage : EmuGameBase
{
	#region Control Constants
	
	/// <summary>
	/// A direct bit mask, unlike the direction and button constants below.
	/// </summary>
	const uint kControlCoin = 0x1U;

	/// <summary>
	/// These values are column indices into mControls, not bit masks. Use them as mControls[player,
	/// kControlJoyUp].
	/// </summary>
	const uint kControlJoyUp   = 0;
	const uint kControlJoyRight = 1U;
	const uint kControlJoyDown = 2U;
	const uint kControlJoyLeft = 3U;

	const uint kControlPunch = 4U;
	const uint kControlJump = 5U;
	const uint kControlJoyAll = 6U;
	
	#endregion

	#region Member Variables

	/// <summary>
	/// Bit masks per player, one row per player index, with columns ordered Up, Right, Down, Left,
	/// Punch, Jump, All. Player 0's All column is the OR of its four directions: 0x04 | 0x10 | 0x02
	/// | 0x08 = 0x1e.
	/// </summary>
	uint [,] mControls = {

		// Player 0
		{ 0x04U, 0x10U, 0x02U, 0x08U, 0x20U, 0x01U, 0x1eU },
		// Player 1
		{ 0x20U, 0x80U, 0x40U, 0x10U, 0x04U, 0x02U, 0xf4U }
	};

    Joystick mJoystick = new Joystick();
    bool isSessionActive = false;
    /// <summary>
    /// Set once a death is seen so it is handled a single time per death.
    /// </summary>
    bool enteredDeathState = false;
    /// <summary>
    /// Previous score, kept for comparison against the current one.
    /// </summary>
    int lastScore = 0;
	#endregion Member Variables

	#region DLL Calls

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern bool Rampage_Initialize(int texWidth, int texHeight);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void Rampage_Dispose();

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void Rampage_SkipStartup();

	/// <summary>
	/// These ROM loaders take no size, so each array must already be the length the native side
	/// expects.
	/// </summary>
	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern bool Rampage_InitTiles([In] byte[] data);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern bool Rampage_InitSprites([In] byte[] data);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern bool Rampage_InitProgram([In] byte[] data);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void Rampage_Render(int textureID, int texWidth, int texHeight);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void Rampage_RunForOneFrame();
	
	[System.Runtime.InteropServices.DllImport ("__Internal")]
    private static extern void Rampage_UpdateControls(int player, uint controls);
	
	[System.Runtime.InteropServices.DllImport ("__Internal")]
    private static extern void Rampage_GetHighScoreTable([In] byte[] table);
	
	[System.Runtime.InteropServices.DllImport ("__Internal")]
    private static extern void Rampage_SetHighScoreTable([In] byte[] table);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void Rampage_AddCoin(int player);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void Rampage_PressStart(int player);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void Rampage_GetPlayedSounds(
		[In] int[] data, 
		int size);

	/// <summary>
	/// The native side fills size bytes from inAddress, so data must be at least size long.
	/// </summary>
	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void Rampage_ReadMemBlock([In] byte[] data,
	                                                int inAddress,
	                                                int size);

	#endregion DLL Calls

	#region Inputs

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
	#endregion Inputs

	void OnDestroy()
    {
    }


    #region High Scores

	public override void SetHighScoreTable(byte[] table)
	{
    }

    protected override void SetDefaultHighScoreTable()
    {
    }

    protected override void WriteEntryToTable(HighScores.HighScoreEntry entry, int index, byte[] hstable)
    {
    }

	#endregion High Scores

	#region EmuGameBase overrides

	public override void InitializeSounds ()
	{
	}
    
	public override void InitializeFPS ()
	{
		base.InitializeFPS ();
	}

	public override void LoadGameSettings ()
	{
    }

	public override void SaveGameSettings ()
	{
    }

	void ReportScore(int score)
    {
    }

	void CheckSession()
	{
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

	#endregion
}
