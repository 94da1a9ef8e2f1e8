/*
 * Wraps a native Rampage core behind EmuGameBase for two selectable monsters whose control bits
 * are looked up in the table mControls by SelectedCharacter. Each frame, those bits are sent to
 * the core under that character's slot, the core runs, and an eight-byte block at sessionAddress
 * is read. While the session runs, the score in that block is tracked; when the flag drops, the
 * last score is reported once and the ASCII high-score table is read back.
 */
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Rampage wrapper, encapsulates the interface to the raw C emulation (MAME) and
/// provides a unified interface.
/// </summary>
class Rampage : EmuGameBase
{
	#region Control Constants
	
	const uint kControlCoin = 0x1U;

	/// <summary>
	/// These are column indexes into mControls, not bits.
	/// </summary>
	const uint kControlJoyUp   = 0;
	const uint kControlJoyRight = 1U;
	const uint kControlJoyDown = 2U;
	const uint kControlJoyLeft = 3U;

	const uint kControlPunch = 4U;
	const uint kControlJump = 5U;
	/// <summary>
	/// This column holds each player's four direction bits combined: 0x1e for player 0 and 0xf0 for
	/// player 1.
	/// </summary>
	const uint kControlJoyAll = 6U;
	
	#endregion

	#region Member Variables

	/// <summary>
	/// Row 0 is character 0 and row 1 is character 1; columns follow the index constants above.
	/// Example: character 1's punch is mControls[1, 4] = 0x04.
	/// </summary>
	uint [,] mControls = {

		// Player 0
		{ 0x04U, 0x10U, 0x02U, 0x08U, 0x20U, 0x01U, 0x1eU },
		// Player 1
		{ 0x20U, 0x80U, 0x40U, 0x10U, 0x04U, 0x02U, 0xf0U }
	};

    Joystick mJoystick = new Joystick();
    bool isSessionActive = false;
    /// <summary>
    /// Set when EndSession runs and cleared when the next session starts, so each session is
    /// reported at most once.
    /// </summary>
    bool enteredDeathState = false;
    /// <summary>
    /// The score from the latest frame read during or at the end of a session; EndSession gets this
    /// value.
    /// </summary>
    int lastScore = 0;
    /// <summary>
    /// The session flag, then the session's score (4 bytes little-endian) at sessionAddress + 4.
    /// </summary>
    const int sessionAddress = 0xE000;
	#endregion Member Variables

	public Rampage()
	{
		GameName = "rampage";
		// Ten entries of three ASCII initials and a 24-bit score.
		kHighScoreEntrySize = 6;
		mNumHighScoreEntries = 10;
		mDefaultInitials = new string[] { "GEO", "LIZ", "RAL", "BLY", "SCM", "DSV", "CHI", "NYC", "DET", "PEO" };
	}

	#region DLL Calls

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern bool Rampage_Initialize(int texWidth, int texHeight);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void Rampage_Dispose();

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void Rampage_SkipStartup();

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

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void Rampage_ReadMemBlock([In] byte[] data,
	                                                int inAddress,
	                                                int size);

	#endregion DLL Calls

	#region Inputs

    // The selected character's row of mControls.
    uint Control(uint column)
    {
        // SelectedCharacter indexes the rows, so it must be 0 or 1.
        return mControls[SelectedCharacter, column];
    }
    void UpdateJoystick()
    {
        ProcessJoystickXAxis();
        ProcessJoystickYAxis();
    }
    void ProcessJoystickXAxis()
    {
        if (mJoystick.position.x < -0.5f)
            mControlFlags |= Control(kControlJoyLeft);
        else if (mJoystick.position.x > 0.5f)
            mControlFlags |= Control(kControlJoyRight);
    }
    void ProcessJoystickYAxis()
    {
        if (mJoystick.position.y > 0.5f)
            mControlFlags |= Control(kControlJoyUp);
        else if (mJoystick.position.y < -0.5f)
            mControlFlags |= Control(kControlJoyDown);
    }
    void Button1Delegate(ref POINTER_INFO ptr)
    {
        SetButton(ptr, Control(kControlPunch));
    }
    void Button2Delegate(ref POINTER_INFO ptr)
    {
        SetButton(ptr, Control(kControlJump));
    }
    void UpdateICadeJoystick()
    {
        UpdateICadeDirections(Control(kControlJoyUp), Control(kControlJoyDown), Control(kControlJoyLeft), Control(kControlJoyRight));
        if (iCade.GetKey('y'))
            mControlFlags |= Control(kControlPunch);
        if (iCade.GetKey('h'))
            mControlFlags |= Control(kControlJump);
    }
	#endregion Inputs

	void OnDestroy()
    {
        if (mInitialized)
            ReadHighScoreTable();
        Rampage_Dispose();
        base.OnDestroy();
    }


    #region High Scores

	public override void SetHighScoreTable(byte[] table)
	{
        SetAsciiHighScoreTable(table);
    }

    protected override void SetDefaultHighScoreTable()
    {
        FillDefaultHighScoreTable(30000, 2500);
    }

    protected override void WriteEntryToTable(HighScores.HighScoreEntry entry, int index, byte[] hstable)
    {
        WriteAsciiEntry(entry, index, hstable);
    }

    protected override void WriteHighScoresTableToROM(HighScores.HighScoreEntry[] table)
    {
        Rampage_SetHighScoreTable(BuildHighScoreTable(table));
    }

    void ReadHighScoreTable()
    {
        ReadHighScoreTable(Rampage_GetHighScoreTable);
    }

	#endregion High Scores

	#region EmuGameBase overrides

	public override void InitializeSounds ()
	{
		NeedsSound = true;
	}

	// Starts the core with its ROM files; a missing file leaves the game not started.
	public override void InitializeInput ()
	{
		byte[] tiles = LoadRom("tiles.rom");
		byte[] sprites = LoadRom("sprites.rom");
		byte[] program = LoadRom("program.rom");
		if (tiles == null || sprites == null || program == null)
		{
			Debug.LogError("Rampage not started");
			return;
		}
		mInitialized = Rampage_Initialize(TEXTURE_WIDTH, TEXTURE_HEIGHT) && Rampage_InitTiles(tiles)
			&& Rampage_InitSprites(sprites) && Rampage_InitProgram(program);
		if (!mInitialized)
			return;
		Rampage_SkipStartup();
		Debug.Log("Rampage core started");
	}
    
	public override void InitializeFPS ()
	{
		base.InitializeFPS ();
	}

	public override void LoadGameSettings ()
	{
		base.LoadGameSettings ();
    }

	public override void SaveGameSettings ()
	{
		base.SaveGameSettings ();
    }

	void ReportScore(int score)
    {
        ReportSessionScore(score);
    }

	// The score is followed while the session runs; the drop of the session flag is the players'
	// death, handled once, which reports the score of that last frame.
	void CheckSession()
	{
		byte[] state = new byte[8];
		Rampage_ReadMemBlock(state, sessionAddress, state.Length);
		// Any nonzero byte counts as an active session.
		bool session = state[0] != 0;
		if (session && !isSessionActive)
		{
			Debug.Log("Rampage session started");
			enteredDeathState = false;
		}
		// The score is read on every frame with the flag set, and once more on the frame the flag
		// drops. Example: flags 1, 1, 0 read three scores, and the third is the one reported.
		if (session || isSessionActive)
			lastScore = System.BitConverter.ToInt32(state, 4);
		if (!session && isSessionActive && !enteredDeathState)
		{
			enteredDeathState = true;
			EndSession(lastScore, ReportScore, ReadHighScoreTable);
		}
		// Stored after the check, so the next frame sees this frame's state.
		isSessionActive = session;
	}

	public override void UpdateInput ()
	{
		// Bits named by the base mControlClearFlags are not carried into the next frame; stick and
		// iCade bits are rebuilt each frame.
		uint held = mControlFlags & ~mControlClearFlags;
		UpdateJoystick();
		UpdateICadeJoystick();
		// The character's slot is sent along with bits taken from that character's row of
		// mControls.
		Rampage_UpdateControls(SelectedCharacter, mControlFlags);
		mControlFlags = held;
	}
	public override void UpdateEmulator ()
	{
		Rampage_RunForOneFrame();
		CheckSession();
	}
	public override void UpdateAudio ()
	{
		Rampage_GetPlayedSounds(mEmuSoundEvents, mMaxSoundEvents);
		PlayAudio();
	}
	public override void Render()
	{
		Rampage_Render(mGameScreen.GetNativeTextureID(), TEXTURE_WIDTH, TEXTURE_HEIGHT);
	}

	public override void HideControls (bool hideControls)
	{
		base.HideControls (hideControls);
	}

	public override void ConnectControls ()
	{
		base.ConnectControls ();
		UIButton button = null;
		ReConnectButton("Button1", Button1Delegate, ref button);
		ReConnectButton("Button2", Button2Delegate, ref button);
	}

	// The coin goes to the selected character's slot through the core's own call; it presses no
	// button (0x1 is player 0's jump in mControls).
	public override void AddCoin ()
	{
		// SelectedCharacter picks the player slot that the core credits.
		Rampage_AddCoin(SelectedCharacter);
		base.AddCoin ();
	}

	public override void PressStart ()
	{
		Rampage_PressStart(SelectedCharacter);
	}

	#endregion
}
