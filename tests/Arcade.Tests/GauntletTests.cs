/*
 * Starts Gauntlet and Gauntlet II scenes over ROM files laid down per test. Through the core's
 * externs it checks the SLAP value each ROM set selects and which player slot the controls reach.
 * It also checks whether a ROM set starts at all and the order in which remapped sounds play.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

// Gauntlet and Gauntlet II: the selected character's controls, the SLAP value, the ROM set,
// and the sound queue.
public class GauntletTests
{
    [DllImport("__Internal")]
    static extern uint Gauntlet_PeekControls(IntPtr unit, int player);
    [DllImport("__Internal")]
    static extern int Gauntlet_PeekSlap(IntPtr unit);

    static EmuGameBase Start(string scene, string game, params string[] roms)
    {
        Scene.Roms(game, roms);
        Scene.LoadGame(scene);
        return GameObject.Find("Emulator").GetComponent<EmuGameBase>();
    }

    static void CoinAndStart()
    {
        Scene.Press("ButtonAddCoin");
        Engine.RunFrame();
        GameObject.Find("Emulator").SendMessage("PressStart");
    }

    [Fact]
    public void FireReachesTheCoreAndTheSessionIsReported()
    {
        Scene.Fresh();
        GameCenterBinding.Reset();
        EmuGameBase gauntlet = Start("Gauntlet", "gauntlet", "mob.rom", "an.rom", "cpu4p.rom", "eerom.rom");
        IntPtr unit = Scene.Get<IntPtr>(gauntlet, "mGameUnit");
        // The four-player Gauntlet set reads SLAP 0, Gauntlet II reads 2 and the two-player set
        // reads 1.
        Assert.Equal(0, Gauntlet_PeekSlap(unit));
        CoinAndStart();
        Scene.Hold("Button1");
        Engine.RunFrame();
        // Held Button1 reaches player 0 as 0x2, and 700 frames later the session's 6000 is
        // reported.
        Assert.Equal(0x2u, Gauntlet_PeekControls(unit, 0));
        Engine.RunFrames(700);
        Assert.Equal(6000, GameCenterBinding.scores["gauntlet"]);
    }

    [Fact]
    public void GauntletTwoPlaysItsGameForTheSelectedCharacter()
    {
        Scene.Fresh();
        PlayerPrefs.SetInt("gaunt2Character", 3);
        EmuGameBase gauntlet2 = Start("Gauntlet2", "gaunt2", "mob.rom", "an.rom", "cpu4p.rom", "eerom.rom");
        IntPtr unit = Scene.Get<IntPtr>(gauntlet2, "mGameUnit");
        Assert.Equal(2, Gauntlet_PeekSlap(unit));
        // With character 3 chosen, stick up reaches slot 3 as 0x80 and slot 0 gets nothing; a
        // frame after the stick is centred, the bits clear.
        Joystick.hostPosition = new Vector3(0f, 1f, 0f);
        Engine.RunFrame();
        Joystick.hostPosition = Vector3.zero;
        Assert.Equal(0x80u, Gauntlet_PeekControls(unit, 3));
        Assert.Equal(0u, Gauntlet_PeekControls(unit, 0));
        Engine.RunFrame();
        Assert.Equal(0u, Gauntlet_PeekControls(unit, 3));
    }

    [Fact]
    public void TheRomSetFollowsTheTwoOrFourPlayerSetting()
    {
        Scene.Fresh();
        // Two-player program ROMs with the default setting leave the game uninitialized; with
        // gauntletRomType set to 0 the same files start.
        EmuGameBase fourPlayer = Start("Gauntlet", "gauntlet", "mob.rom", "an.rom", "cpu2p.rom", "eerom.rom");
        Assert.False(Scene.Get<bool>(fourPlayer, "mInitialized"));
        Scene.Fresh();
        PlayerPrefs.SetInt("gauntletRomType", 0); // RomType.Gauntlet2Player
        EmuGameBase twoPlayer = Start("Gauntlet", "gauntlet", "mob.rom", "an.rom", "cpu2p.rom", "eerom.rom");
        Assert.True(Scene.Get<bool>(twoPlayer, "mInitialized"));
        Assert.Equal(1, Gauntlet_PeekSlap(Scene.Get<IntPtr>(twoPlayer, "mGameUnit")));
    }

    [Fact]
    public void RemappedSoundsPlayOneAfterAnother()
    {
        string root = Scene.Fresh();
        Directory.CreateDirectory(Path.Combine(root, "Resources", "gauntlet"));
        // Maps sound ids 1 and 2 to the names coin and start, one pair per line, in the scene's
        // Resources folder.
        File.WriteAllText(Path.Combine(root, "Resources", "gauntlet", "soundremap.txt"), "1 coin\n2 start\n");
        EmuGameBase gauntlet = Start("Gauntlet", "gauntlet", "mob.rom", "an.rom", "cpu4p.rom", "eerom.rom");
        EmuGameBase.SoundTracker sounds = Scene.Get<EmuGameBase.SoundTracker>(gauntlet, "mSoundTracker");
        CoinAndStart();
        Engine.RunFrame();
        // Right after coin and start, sound 1 plays while 2 waits; sixty frames later 1 has
        // finished and 2 is playing.
        Assert.True(sounds.IsPlaying(1));
        Assert.False(sounds.IsPlaying(2));
        Engine.RunFrames(60);
        Assert.False(sounds.IsPlaying(1));
        Assert.True(sounds.IsPlaying(2));
    }
}
