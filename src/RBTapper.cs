/*
 * Wraps a native Tapper core behind EmuGameBase, taking direction input from a stick, four
 * on-screen direction buttons and an iCade. All input goes to slot 0. Stick and iCade bits are
 * sent for one frame, while button bits persist until SetButton clears them. After each frame, the
 * lives byte at livesAddress shows whether a session is running; when it drops to zero, the score
 * next to it is reported and the ASCII high-score table is read back.
 */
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
	/// Coin and start bits are defined for the control word, but AddCoin and PressStart use the
	/// core's own calls.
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
    /// The stick must pass half its travel on an axis before that direction's bit is set.
    /// </summary>
    const float deadspace = 0.5f;
    Joystick mJoystick = new Joystick();
    /// <summary>
    /// The lives count from the previous frame, which CheckSession compares to find a start or an
    /// end.
    /// </summary>
    int lastLives = 0;
    /// <summary>
    /// The lives left (0 once the session is over), then the session's score (4 bytes
    /// little-endian) at livesAddress + 4.
    /// </summary>
    const int livesAddress = 0xE100;
    /// <summary>
    /// The tint of a direction button while it is held.
    /// </summary>
    static readonly Color kPressedColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    /// <summary>
    /// Kept so SetDirectionButton can tint each button; ConnectControls fills them through
    /// ReConnectButton.
    /// </summary>
    UIButton mButtonUp, mButtonDown, mButtonLeft, mButtonRight;
    #endregion Member Variables

    public RBTapper()
    {
        GameName = "tapper";
        // Ten entries of three ASCII initials and a 24-bit score.
        kHighScoreEntrySize = 6;
        mNumHighScoreEntries = 10;
    }

    #region DLL Calls
    [System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern bool RBTapper_Initialize(int texWidth, int texHeight);

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void RBTapper_Dispose();

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void RBTapper_SkipStartup();

	/// <summary>
	/// The tile, sprite and program loaders take only the array and no size.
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

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern void RBTapper_ReadMemBlock([In] byte[] data,
	                                                 int address,
	                                                 int size);
    #endregion

    #region Controls
    /// <summary>
    /// Each axis adds at most one bit, so a diagonal sets two.
    /// </summary>
    void UpdateJoystick()
    {
        ProcessXAxis();
        ProcessYAxis();
    }
    void ProcessXAxis()
    {
        if (mJoystick.position.x < -deadspace)
            mControlFlags |= kRBTapperControlJoyLeft1;
        else if (mJoystick.position.x > deadspace)
            mControlFlags |= kRBTapperControlJoyRight1;
    }
    void ProcessYAxis()
    {
        if (mJoystick.position.y > deadspace)
            mControlFlags |= kRBTapperControlJoyUp1;
        else if (mJoystick.position.y < -deadspace)
            mControlFlags |= kRBTapperControlJoyDown1;
    }
    void Button1Delegate(ref POINTER_INFO ptr)
    {
        SetButton(ptr, kRBTapperControlFire1);
    }
    /// <summary>
    /// The on-screen direction buttons set the same bits as the stick.
    /// </summary>
    void ButtonUpDelegate(ref POINTER_INFO ptr)
    {
        SetDirectionButton(ptr, kRBTapperControlJoyUp1, mButtonUp);
    }
    void ButtonDownDelegate(ref POINTER_INFO ptr)
    {
        SetDirectionButton(ptr, kRBTapperControlJoyDown1, mButtonDown);
    }
    void ButtonLeftDelegate(ref POINTER_INFO ptr)
    {
        SetDirectionButton(ptr, kRBTapperControlJoyLeft1, mButtonLeft);
    }
    void ButtonRightDelegate(ref POINTER_INFO ptr)
    {
        SetDirectionButton(ptr, kRBTapperControlJoyRight1, mButtonRight);
    }
    // A direction button's bit, and its tint while it is held.
    void SetDirectionButton(POINTER_INFO ptr, uint bit, UIButton button)
    {
        SetButton(ptr, bit);
        // The tint is chosen after SetButton has updated the flags: gray while the bit is set,
        // white once it is cleared.
        SetLayersToColor(new SpriteRoot[] { button }, (mControlFlags & bit) != 0 ? kPressedColor : Color.white);
    }
    #endregion

    #region EmuGameBase overrides

    /// <summary>
    /// Every sprite in the array gets the same color.
    /// </summary>
    private void SetLayersToColor(SpriteRoot[] array, Color newColor)
    {
        foreach (SpriteRoot sprite in array)
            sprite.SetColor(newColor);
    }

    void UpdateICadeJoystick()
    {
        UpdateICadeDirections(kRBTapperControlJoyUp1, kRBTapperControlJoyDown1, kRBTapperControlJoyLeft1, kRBTapperControlJoyRight1);
        if (iCade.GetKey('y'))
            mControlFlags |= kRBTapperControlFire1;
    }
    void OnDestroy()
    {
        if (mInitialized)
            ReadHighScoreTable();
        RBTapper_Dispose();
        base.OnDestroy();
    }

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
		RBTapper_SetHighScoreTable(BuildHighScoreTable(table));
	}

	void ReadHighScoreTable()
	{
		ReadHighScoreTable(RBTapper_GetHighScoreTable);
	}

	// Starts the core with its ROM files; a missing file leaves the game not started.
	public override void InitializeInput ()
	{
		byte[] tiles = LoadRom("tiles.rom");
		byte[] sprites = LoadRom("sprites.rom");
		byte[] program = LoadRom("program.rom");
		if (tiles == null || sprites == null || program == null)
		{
			Debug.LogError("Tapper not started");
			return;
		}
		// The order is core, tiles, sprites, then program; the first false result stops the chain
		// and leaves mInitialized false.
		mInitialized = RBTapper_Initialize(TEXTURE_WIDTH, TEXTURE_HEIGHT) && RBTapper_InitTiles(tiles)
			&& RBTapper_InitSprites(sprites) && RBTapper_InitProgram(program);
		if (!mInitialized)
			return;
		RBTapper_SkipStartup();
		Debug.Log("Tapper core started");
	}
	public override void InitializeSounds ()
	{
		NeedsSound = true;
	}
	public override void InitializeFPS ()
	{
		base.InitializeFPS ();
	}

	// The stick and iCade bits go with the held buttons' for this frame only.
	public override void UpdateInput ()
	{
		// Example: with the fire button held (0x1000) and the stick pushed right (0x100), the core
		// gets 0x1100 and only 0x1000 is kept.
		uint held = mControlFlags;
		UpdateJoystick();
		UpdateICadeJoystick();
		RBTapper_UpdateControls(0, mControlFlags);
		mControlFlags = held;
	}
	public override void UpdateEmulator ()
	{
		RBTapper_RunForOneFrame();
		CheckSession();
	}
	public override void UpdateAudio ()
	{
		RBTapper_GetPlayedSounds(mEmuSoundEvents, mMaxSoundEvents);
		PlayAudio();
	}
	public override void Render()
	{
		RBTapper_Render(mGameScreen.GetNativeTextureID(), TEXTURE_WIDTH, TEXTURE_HEIGHT);
	}
	// The session runs while lives are left.
	void CheckSession()
	{
		byte[] state = new byte[8];
		RBTapper_ReadMemBlock(state, livesAddress, state.Length);
		// Only the low byte of the lives count is read.
		int lives = state[0];
		// Only changes to or from zero matter: 0 to 3 starts a session, 1 to 0 ends it, and 3 to 2
		// does nothing.
		if (lives > 0 && lastLives == 0)
			Debug.Log("Tapper session started");
		else if (lives == 0 && lastLives > 0)
			EndSession(System.BitConverter.ToInt32(state, 4), ReportScore, ReadHighScoreTable);
		lastLives = lives;
	}
    void ReportScore(int score)
    {
        ReportSessionScore(score);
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
		// The direction buttons are stored in their fields for tinting; Button1 goes into a local
		// that is thrown away.
		ReConnectButton("ButtonUp", ButtonUpDelegate, ref mButtonUp);
		ReConnectButton("ButtonDown", ButtonDownDelegate, ref mButtonDown);
		ReConnectButton("ButtonLeft", ButtonLeftDelegate, ref mButtonLeft);
		ReConnectButton("ButtonRight", ButtonRightDelegate, ref mButtonRight);
	}
	public override void AddCoin ()
	{
		// The coin goes through the core call for slot 0 only.
		RBTapper_AddCoin(0);
		base.AddCoin ();
	}
	public override void PressStart ()
	{
		RBTapper_PressStart(0);
	}
	#endregion EmuGameBase overrides

	protected override void TranslateSoundEvent(int soundEvent, 
	                                            out int id, 
	                                            out AudioAction code)
	{
		// Every event maps to Ignore.
		id = -1;
		code = AudioAction.Ignore;
	}
}
