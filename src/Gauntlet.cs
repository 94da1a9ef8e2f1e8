/*
 * Wraps a native Gauntlet core behind EmuGameBase for either the Gauntlet or the Gauntlet II ROM
 * set. InitializeInput loads four ROM images and starts the core with a SLAP value chosen from
 * GameSelector and RomSelector. Each frame, UpdateInput sends the selected character's control
 * bits, UpdateEmulator runs the core and watches a session flag in emulated memory, and
 * UpdateAudio queues the frame's sound events and plays them one after another. Every native call
 * takes the handle mGameUnit, which DisposeCore frees only after reading the high-score table
 * back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

class Gauntlet : EmuGameBase
{
	#region Constants

	/// <summary>
	/// Bits OR'd into mControlFlags and sent as one word to Gauntlet_UpdateControls: the buttons
	/// use the lowest two bits and the four directions use 0x10 to 0x80.
	/// </summary>
	const uint kGauntletControlMagic = 0x1U;
	const uint kGauntletControlFire = 0x2U;
	
	const uint kGauntletControlJoyRight = 0x10U;
	const uint kGauntletControlJoyLeft = 0x20U;
	const uint kGauntletControlJoyDown = 0x40U;
	const uint kGauntletControlJoyUp = 0x80U;

	/// <summary>
	/// SLAP selector passed to Gauntlet_InitializeFixedCPU. InitializeInput picks SLAP_GII for
	/// Gauntlet II whatever ROM set is chosen, and otherwise SLAP_GP2 or SLAP_GP4 by the ROM set.
	/// </summary>
	const int SLAP_GP4 = 0;
	const int SLAP_GP2 = 1;
	const int SLAP_GII = 2;

	/// <summary>
	/// Only used as the player count in the start log for the four-player ROM set.
	/// </summary>
	const int kMaxCharacters = 4;

	/// <summary>
	/// The session flag, and the session's score (4 bytes little-endian), in emulated memory.
	/// </summary>
	const int sessionAddress = 0x4000;
	/// <summary>
	/// CheckSession reads the score here when the flag at sessionAddress drops from 1 to 0.
	/// </summary>
	const int scoreAddress = 0x4004;
	#endregion Constants
	
	#region Variables

	public Gauntlet()
	{
		// Prefixes the PlayerPrefs key, the Resources path of the sound remap and the log lines,
		// so each game keeps its own settings and assets.
		GameName = "gauntlet";
		// Ten entries of three ASCII initials and a 24-bit score.
		kHighScoreEntrySize = 6;
		mNumHighScoreEntries = 10;
		// One default per entry, ten in all, matching mNumHighScoreEntries.
		mDefaultInitials = new string[] { "WAR", "VAL", "WIZ", "ELF", "THR", "THY", "MER", "QUE", "HER", "GNT" };
	}

	Joystick mJoystick = new Joystick();
	public enum GameType { Gauntlet, Gauntlet2 };
	public enum RomType { Gauntlet2Player, Gauntlet4Player };
	
	/// <summary>
	/// Decides both the SLAP value and whether sound events go through the remap list; Gauntlet2
	/// sets it in its constructor.
	/// </summary>
	public GameType GameSelector = GameType.Gauntlet;
	
	// We want to be able to select which rom assets (2 or 4 player) we want to load
	// This enum selects 4 player by default
	public RomType RomSelector = RomType.Gauntlet4Player;
	
	/// <summary>
	/// The session byte from the previous frame, which CheckSession compares to detect a 0-to-1 or
	/// 1-to-0 change.
	/// </summary>
	int lastSession = 0;
	bool isSessionActive = false;
	/// <summary>
	/// Set by AddCoin and cleared by the next UpdateInput, which gives the coin to the core before
	/// that frame's controls.
	/// </summary>
	bool mCoinQueued = false;

	/// <summary>
	/// A sound paired with the id that mSoundTracker plays it under; PlayNextSound later uses the
	/// same id to ask whether it is still playing.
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
	/// InitializeSounds creates it, so it must run before UpdateAudio. UpdateAudio fills it, and
	/// PlayNextSound removes at most one entry per frame.
	/// </summary>
	protected Queue<SoundIdPair> queuedSoundList;
	/// <summary>
	/// Gauntlet 1's sound events remapped to their sounds; null for Gauntlet II, whose events are its
	/// sound ids.
	/// </summary>
	Dictionary<int, SoundIdPair> mSoundRemap;
	/// <summary>
	/// The id of the queued sound playing now; the next one waits until it has finished.
	/// </summary>
	int mPlayingSoundId = -1;

	#endregion Variables
	#region DLL Imports

	/// <summary>
	/// Returns the handle that every other entry point below needs; InitializeInput treats
	/// IntPtr.Zero as a failed start.
	/// </summary>
	[DllImport ("__Internal")]
	protected static extern System.IntPtr Gauntlet_Initialize(int texWidth, int texHeight);
	
	[DllImport ("__Internal")]
	protected static extern void Gauntlet_Dispose(System.IntPtr gameUnit);
	
	[DllImport ("__Internal")]
	protected static extern void Gauntlet_SkipStartup(System.IntPtr gameUnit);
	
	/// <summary>
	/// Each loader reports success. InitializeInput chains them, so the first failure stops the
	/// rest.
	/// </summary>
	[DllImport("__Internal")]
	protected static extern bool Gauntlet_InitializeMobRom(System.IntPtr gameUnit,
	                                                    [In] byte[] data, 
	                                                    int size);
	
	[DllImport("__Internal")]
	protected static extern bool Gauntlet_InitializeAnRom(System.IntPtr gameUnit,
	                                                   [In] byte[] data, 
	                                                   int size);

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
	/// Fills data with up to size event ids; UpdateAudio takes a 0 as the end of the list.
	/// </summary>
	[DllImport ("__Internal")]
	protected static extern void Gauntlet_GetPlayedSounds(System.IntPtr gameUnit, [In] int[] data, int size);

	[DllImport ("__Internal")]
	protected static extern byte Gauntlet_ReadMem8(System.IntPtr gameUnit, int inAddress);

	[DllImport ("__Internal")]
	protected static extern byte Gauntlet_ReadMemBlock(System.IntPtr gameUnit, [In] byte[] data, int inAddress, int size);

	#endregion DLL Imports

	#region Controls

	/// <summary>
	/// Adds direction bits from the on-screen stick. Each axis sets at most one bit once it passes
	/// ±0.5, so a diagonal sets two bits, for example left plus up is 0xA0.
	/// </summary>
	void UpdateJoystick()
	{
		ProcessJoystickXAxis();
		ProcessJoystickYAxis();
	}
	
	void ProcessJoystickXAxis()
	{
		if (mJoystick.position.x < -0.5f)
			mControlFlags |= kGauntletControlJoyLeft;
		else if (mJoystick.position.x > 0.5f)
			mControlFlags |= kGauntletControlJoyRight;
	}

	void ProcessJoystickYAxis()
	{
		if (mJoystick.position.y > 0.5f)
			mControlFlags |= kGauntletControlJoyUp;
		else if (mJoystick.position.y < -0.5f)
			mControlFlags |= kGauntletControlJoyDown;
	}

	/// <summary>
	/// The fire and magic bits follow the pointer state through SetButton.
	/// </summary>
	void Button1Delegate(ref POINTER_INFO ptr)
	{
		SetButton(ptr, kGauntletControlFire);
	}

	void Button2Delegate(ref POINTER_INFO ptr)
	{
		SetButton(ptr, kGauntletControlMagic);
	}

	/// <summary>
	/// The iCade directions use the same bits as the stick; the keys 'y' and 'h' add fire and
	/// magic.
	/// </summary>
	void UpdateICadeJoystick()
	{
		UpdateICadeDirections(kGauntletControlJoyUp, kGauntletControlJoyDown, kGauntletControlJoyLeft, kGauntletControlJoyRight);
		if (iCade.GetKey('y'))
			mControlFlags |= kGauntletControlFire;
		if (iCade.GetKey('h'))
			mControlFlags |= kGauntletControlMagic;
	}

	#endregion Controls
	#region Unity overrides

	/// <summary>
	/// The table is read back before the core is freed, and only then does the base cleanup run.
	/// </summary>
	void OnDestroy()
	{
		DisposeCore();
		base.OnDestroy();
	}

	// The core's table read back, then the core freed.
	protected void DisposeCore()
	{
		// Reading the table needs a live, initialized core, so it has to come before
		// Gauntlet_Dispose. The handle is then cleared so it no longer points to the freed unit.
		if (mInitialized)
			ReadHighScoreTable();
		Gauntlet_Dispose(mGameUnit);
		mGameUnit = IntPtr.Zero;
	}

	#endregion Unity overrides
	#region EmuGameBase overrides
	
	// Starts the core with the ROM set that RomSelector names and the SLAP value of GameSelector.
	public override void InitializeInput()
	{
		// RomSelector only chooses the CPU ROM file; the mob, an and eerom files are shared by
		// both sets.
		bool twoPlayer = RomSelector == RomType.Gauntlet2Player;
		byte[] mobRom = LoadRom("mob.rom");
		byte[] anRom = LoadRom("an.rom");
		byte[] cpuRom = LoadRom(twoPlayer ? "cpu2p.rom" : "cpu4p.rom");
		byte[] eerom = LoadRom("eerom.rom");
		// Any missing file stops the start before any native call, so no core is created.
		if (mobRom == null || anRom == null || cpuRom == null || eerom == null)
		{
			Debug.LogError(GameName + " not started");
			return;
		}
		// Example: Gauntlet II with the two-player ROMs gives SLAP_GII (2), Gauntlet with
		// Gauntlet2Player gives SLAP_GP2 (1), and Gauntlet with four-player ROMs gives SLAP_GP4
		// (0).
		int slap = GameSelector == GameType.Gauntlet2 ? SLAP_GII : twoPlayer ? SLAP_GP2 : SLAP_GP4;
		mGameUnit = Gauntlet_Initialize(TEXTURE_WIDTH, TEXTURE_HEIGHT);
		// The && chain stops at a zero handle or at the first loader that fails, so the later
		// loaders are not called and mInitialized stays false.
		mInitialized = mGameUnit != IntPtr.Zero && Gauntlet_InitializeMobRom(mGameUnit, mobRom, mobRom.Length)
			&& Gauntlet_InitializeAnRom(mGameUnit, anRom, anRom.Length) && Gauntlet_InitializeFixedCPU(mGameUnit, cpuRom, cpuRom.Length, slap)
			&& Gauntlet_InitializeEEROM(mGameUnit, eerom, eerom.Length);
		if (!mInitialized)
			return;
		// Reached only when every loader succeeded.
		Gauntlet_SkipStartup(mGameUnit);
		// Logs 2 for the two-player ROM set and kMaxCharacters (4) for the other.
		Debug.Log(GameSelector + " core started, " + (twoPlayer ? 2 : kMaxCharacters) + " players");
	}

	/// <summary>
	/// Gauntlet 1's events remapped to clips. Each line "event clip" of the remap list (Resources
	/// fileGamePath + "soundremap") adds the event to soundEvents and, at the same index, the clip's
	/// SoundInitData (Resources fileGamePath + clip + ext) to soundInits.
	/// </summary>
	protected void DoGauntlet1SoundRemap(string fileGamePath, string ext, ref System.Collections.ArrayList soundEvents, ref System.Collections.ArrayList soundInits )
	{
		TextAsset remap = Resources.Load(fileGamePath + "soundremap", typeof(TextAsset)) as TextAsset;
		if (remap == null)
		{
			Debug.LogWarning(GameName + ": no sound remap in " + fileGamePath);
			return;
		}
		// Splitting each line on whitespace with empty entries removed also drops a trailing '\r'.
		// A line with fewer than two fields or a non-integer first field is skipped, and fields
		// after the second are ignored. Example: "12 door" adds event 12 and
		// SoundInitData(fileGamePath + "door" + ext).
		foreach (string line in remap.text.Split('\n'))
		{
			string[] fields = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			int soundEvent;
			if (fields.Length < 2 || !int.TryParse(fields[0], out soundEvent))
				continue;
			// The event and its init are added together so both lists keep the same index, which
			// InitializeSounds depends on.
			soundEvents.Add(soundEvent);
			soundInits.Add(new SoundInitData(fileGamePath + fields[1] + ext, AudioAction.Play));
		}
	}

	public override void InitializeSounds()
	{
		NeedsSound = true;
		queuedSoundList = new Queue<SoundIdPair>();
		// Gauntlet II returns here with mSoundRemap left null, and UpdateAudio reads null as "play
		// the event id itself".
		if (GameSelector != GameType.Gauntlet)
			return;
		System.Collections.ArrayList soundEvents = new System.Collections.ArrayList();
		System.Collections.ArrayList soundInits = new System.Collections.ArrayList();
		// Resources names take no extension.
		DoGauntlet1SoundRemap(GameName + "/", "", ref soundEvents, ref soundInits);
		mSoundRemap = new Dictionary<int, SoundIdPair>();
		for (int i = 0; i < soundEvents.Count; i++)
		{
			SoundInitData data = (SoundInitData)soundInits[i];
			// A clip that fails to load is replaced by a new AudioClip that only carries the
			// resource name, so the event still gets an entry.
			AudioClip clip = Resources.Load(data.name, typeof(AudioClip)) as AudioClip ?? new AudioClip { name = data.name };
			// If the list names an event twice, the later line wins. The pair's id is the event
			// number, which becomes the tracker id in PlayNextSound.
			mSoundRemap[(int)soundEvents[i]] = new SoundIdPair(new Sound(clip, data.action), (int)soundEvents[i]);
		}
	}

	// The selected character and the ROM set are kept per game.
	public override void LoadGameSettings()
	{
		base.LoadGameSettings();
		// The key is GameName + "RomType", so "gauntlet" and "gaunt2" keep separate choices; the
		// current RomSelector is the default when no value is stored.
		RomSelector = (RomType)PlayerPrefs.GetInt(GameName + "RomType", (int)RomSelector);
	}

	public override void SaveGameSettings()
	{
		PlayerPrefs.SetInt(GameName + "RomType", (int)RomSelector);
		base.SaveGameSettings();
	}
	
	public override void SetHighScoreTable(byte[] table)
	{
		SetAsciiHighScoreTable(table);
	}
	
    protected override void SetDefaultHighScoreTable()
    {
        FillDefaultHighScoreTable(50000, 5000);
    }

    protected override void WriteEntryToTable(HighScores.HighScoreEntry entry, int index, byte[] hstable)
    {
        WriteAsciiEntry(entry, index, hstable);
    }

	protected override void WriteHighScoresTableToROM(HighScores.HighScoreEntry[] table)
	{
		Gauntlet_SetHighScoreTable(mGameUnit, BuildHighScoreTable(table));
	}

	void ReadHighScoreTable()
	{
		// A lambda is needed because the native read takes mGameUnit as well as the buffer.
		ReadHighScoreTable(table => Gauntlet_GetHighScoreTable(mGameUnit, table));
	}

	// The controls go to the selected character's player slot; a queued coin goes in with them.
	public override void UpdateInput()
	{
		// The queued coin reaches the core before this frame's controls, and at most one coin is
		// sent per frame.
		if (mCoinQueued)
		{
			Gauntlet_AddCoin(mGameUnit, SelectedCharacter);
			mCoinQueued = false;
		}
		// Only the button bits set by SetButton carry over between frames. The stick and iCade
		// bits added below are sent once and then dropped when held is restored. Example: fire
		// held (0x2) with the stick left sends 0x22 and keeps 0x2.
		uint held = mControlFlags;
		UpdateJoystick();
		UpdateICadeJoystick();
		Gauntlet_UpdateControls(mGameUnit, SelectedCharacter, mControlFlags);
		mControlFlags = held;
	}
	
	public override void UpdateEmulator()
	{
		Gauntlet_RunForOneFrame(mGameUnit);
		CheckSession();
	}

	// The frame's events queued as their sounds, to play one after another.
	public override void UpdateAudio()
	{
		// The loop stops at the first 0 event or after mMaxSoundEvents entries.
		Gauntlet_GetPlayedSounds(mGameUnit, mEmuSoundEvents, mMaxSoundEvents);
		for (int i = 0; i < mMaxSoundEvents && mEmuSoundEvents[i] != 0; i++)
		{
			int soundEvent = mEmuSoundEvents[i];
			SoundIdPair pair;
			// Without a remap (Gauntlet II), the event picks its clip through SoundClip and also
			// serves as the tracker id. With a remap, events not in the list are dropped.
			if (mSoundRemap == null)
				queuedSoundList.Enqueue(new SoundIdPair(new Sound(SoundClip(soundEvent), AudioAction.Play), soundEvent));
			else if (mSoundRemap.TryGetValue(soundEvent, out pair))
				queuedSoundList.Enqueue(pair);
		}
		// At most one queued sound starts per frame.
		PlayNextSound();
	}
	
	public override void Render()
	{
		Gauntlet_Render(mGameUnit, mGameScreen.GetNativeTextureID(), TEXTURE_WIDTH, TEXTURE_HEIGHT);
	}
	
	void CheckSession()
	{
		// Only the values 0 and 1 count as edges; any other value is stored in lastSession without
		// logging or ending a session.
		int session = Gauntlet_ReadMem8(mGameUnit, sessionAddress);
		// On a drop from 1 to 0, the score is read byte by byte from scoreAddress and passed to
		// EndSession with ReportScore and ReadHighScoreTable.
		if (session == 1 && lastSession == 0)
			Debug.Log(GameName + " session started");
		else if (session == 0 && lastSession == 1)
			EndSession(ReadScore(address => Gauntlet_ReadMem8(mGameUnit, address), scoreAddress), ReportScore, ReadHighScoreTable);
		lastSession = session;
	}

	protected void ReportScore(int score)
	{
		ReportSessionScore(score);
	}

	public override void HideControls(bool hideControls)
	{
		base.HideControls(hideControls);
	}
	
	public override void ConnectControls()
	{
		base.ConnectControls();
		UIButton button = null;
		ReConnectButton("Button1", Button1Delegate, ref button);
		ReConnectButton("Button2", Button2Delegate, ref button);
	}
	
	public override void AddCoin()
	{
		// The coin is not sent here; UpdateInput sends it on the next frame.
		mCoinQueued = true;
		base.AddCoin();
	}
	
	public override void PressStart()
	{
		// Start goes straight to the core, for the selected character's slot.
		Gauntlet_PressStart(mGameUnit, SelectedCharacter);
	}

	/// <summary>
	/// Every event maps to Ignore. Gauntlet's UpdateAudio does not call PlayAudio; it builds its
	/// own queue.
	/// </summary>
	protected override void TranslateSoundEvent(int soundEvent, out int id, out EmuGameBase.AudioAction code)
	{
		id = -1;
		code = EmuGameBase.AudioAction.Ignore;
	}

	private void PlayNextSound()
	{
		// Nothing starts while the tracker reports the last started id as playing, so queued
		// sounds never overlap. Events that arrive faster than sounds finish build up in the
		// queue.
		if (queuedSoundList.Count == 0 || mSoundTracker.IsPlaying(mPlayingSoundId))
			return;
		SoundIdPair next = queuedSoundList.Dequeue();
		mSoundTracker.Play(next.id, next.sound.clip, false);
		mPlayingSoundId = next.id;
	}

	#endregion
}
