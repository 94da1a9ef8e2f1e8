using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Wraps one native Gauntlet emulator instance. The handle from Gauntlet_Initialize is passed as
/// gameUnit to every later native call.
/// </summary>
class Gauntlet : EmuGameBase
{
	#region Constants

	/// <summary>
	/// Control bits for Gauntlet_UpdateControls. Button bits sit in the low nibble and joystick
	/// directions in the high nibble, so one player's state fits in a byte, e.g. Up plus Fire is
	/// 0x80 | 0x2 = 0x82.
	/// </summary>
	const uint kGauntletControlMagic = 0x1U;
	const uint kGauntletControlFire = 0x2U;
	
	const uint kGauntletControlJoyRight = 0x10U;
	const uint kGauntletControlJoyLeft = 0x20U;
	const uint kGauntletControlJoyDown = 0x40U;
	const uint kGauntletControlJoyUp = 0x80U;

	/// <summary>
	/// Values passed as the slap argument of Gauntlet_InitializeFixedCPU. They are not bit flags,
	/// so pass exactly one.
	/// </summary>
	const int SLAP_GP4 = 0;
	const int SLAP_GP2 = 1;
	const int SLAP_GII = 2;

	/// <summary>
	/// Gauntlet has up to four player slots, matching the player index passed to the per-player
	/// native calls.
	/// </summary>
	const int kMaxCharacters = 4;
	#endregion Constants
	
	#region Variables

	Joystick mJoystick = new Joystick();
	public enum GameType { Gauntlet, Gauntlet2 };
	public enum RomType { Gauntlet2Player, Gauntlet4Player };
	
	/// <summary>
	/// Public so it can be set on the component before initialization runs.
	/// </summary>
	public GameType GameSelector = GameType.Gauntlet;
	
	// We want to be able to select which rom assets (2 or 4 player) we want to load
	// This enum selects 4 player by default
	public RomType RomSelector = RomType.Gauntlet4Player;
	
	/// <summary>
	/// Last session value seen, compared against the current one to detect a change.
	/// </summary>
	int lastSession = 0;
	bool isSessionActive = false;
	bool mCoinQueued = false;

	/// <summary>
	/// Pairs a loaded sound with the id the emulator reported, so playback can be deferred through
	/// queuedSoundList.
	/// </summary>
	protected struct SoundIdPair
	{
		public EmuGameBase.Sound sound; public int id;

		public SoundIdPair(EmuGameBase.Sound s, int i)
		{
			sound = s;
			id = i;
		}
	};
	/// <summary>
	/// Sounds are played first in, first out, in the order the emulator reported them.
	/// </summary>
	protected Queue<SoundIdPair> queuedSoundList;

	#endregion Variables
	#region DLL Imports

	/// <summary>
	/// Returns the handle the other Gauntlet_ functions require. It must be released with
	/// Gauntlet_Dispose.
	/// </summary>
	[DllImport ("__Internal")]
	protected static extern System.IntPtr Gauntlet_Initialize(int texWidth, int texHeight);
	
	[DllImport ("__Internal")]
	protected static extern void Gauntlet_Dispose(System.IntPtr gameUnit);
	
	[DllImport ("__Internal")]
	protected static extern void Gauntlet_SkipStartup(System.IntPtr gameUnit);
	
	[DllImport("__Internal")]
	protected static extern bool Gauntlet_InitializeMobRom(System.IntPtr gameUnit,
	                                                    [In] byte[] data, 
	                                                    int size);
	
	[DllImport("__Internal")]
	protected static extern bool Gauntlet_InitializeAnRom(System.IntPtr gameUnit,
	                                                   [In] byte[] data, 
	                                                   int size);

	/// <summary>
	/// The slap argument takes one of SLAP_GP4, SLAP_GP2 or SLAP_GII.
	/// </summary>
	[DllImport("__Internal")]
	protected static extern bool Gauntlet_InitializeFixedCPU(System.IntPtr gameUnit,
	                                                      [In] byte[] data, 
	                                                      int size, int slap);

	[DllImport("__Internal")]
	protected static extern bool Gauntlet_InitializeEEROM(System.IntPtr gameUnit,
	                                                      [In] byte[] data, 
	                                                      int size);
	
	[DllImport ("__Internal")]
	protected static extern void Gauntlet_Render(System.IntPtr gameUnit, int textureID, int texWidth, int texHeight);
	
	[DllImport ("__Internal")]
	protected static extern void Gauntlet_RunForOneFrame(System.IntPtr gameUnit);
	
	[DllImport ("__Internal")]
	protected static extern void Gauntlet_UpdateControls(System.IntPtr gameUnit, int player, uint controls);
	
	[DllImport ("__Internal")]
	protected static extern void Gauntlet_GetHighScoreTable(System.IntPtr gameUnit, [In] byte[] table);
	
	[DllImport ("__Internal")]
	protected static extern void Gauntlet_SetHighScoreTable(System.IntPtr gameUnit, [In] byte[] table);

	[DllImport ("__Internal")]
	protected static extern void Gauntlet_AddCoin(System.IntPtr gameUnit, int player);

	[DllImport ("__Internal")]
	protected static extern void Gauntlet_PressStart(System.IntPtr gameUnit, int player);

	/// <summary>
	/// The native side fills at most size entries of data. The array must hold at least size ints.
	/// </summary>
	[DllImport ("__Internal")]
	protected static extern void Gauntlet_GetPlayedSounds(System.IntPtr gameUnit, [In] int[] data, int size);

	[DllImport ("__Internal")]
	protected static extern byte Gauntlet_ReadMem8(System.IntPtr gameUnit, int inAddress);

	/// <summary>
	/// The native side fills size bytes starting at inAddress, so data must be at least size long.
	/// </summary>
	[DllImport ("__Internal")]
	protected static extern byte Gauntlet_ReadMemBlock(System.IntPtr gameUnit, [In] byte[] data, int inAddress, int size);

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
	
	public override void InitializeInput()
	{
	}

	protected void DoGauntlet1SoundRemap(string fileGamePath, string ext, ref System.Collections.ArrayList soundPairs, ref System.Collections.ArrayList soundPairs1 )
	{
	}

	public override void InitializeSounds()
	{
	}

	public override void LoadGameSettings()
	{
	}

	public override void SaveGameSettings()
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

	protected void ReportScore(int score)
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

	/// <summary>
	/// Every event maps to id -1 with no audio action.
	/// </summary>
	protected override void TranslateSoundEvent(int soundEvent, out int id, out EmuGameBase.AudioAction code)
	{
		id = -1;
		code = EmuGameBase.AudioAction.Ignore;
	}

	private void PlayNextSound()
	{
	}

	#endregion
}
