/*
 * Checks Arch Rivals and NARC against their native cores. The extern Peek functions read the
 * control bits a core received, and a 700-frame run must report 6000 to the Game Center binding.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

// Arch Rivals (the selected player's bits, its stats string) and NARC (its clear flag).
public class ArchRivalsNarcTests
{
    [DllImport("__Internal")] static extern uint ArchRivals_PeekControls(IntPtr unit, int player);
    [DllImport("__Internal")] static extern uint Narc_PeekControls(int player);

    [Fact]
    public void ArchRivalsSendsTheSecondPlayersShootAndReportsTheSession()
    {
        Scene.Fresh();
        GameCenterBinding.Reset();
        // Character 1 is chosen before the session starts; holding Button1 then shows on player 0
        // as 0x4000.
        PlayerPrefs.SetInt("arcrivalCharacter", 1);
        EmuGameBase archRivals = Scene.StartSession("ArchRivals", "arcrival", "program.rom", "gfx.rom");
        Scene.Hold("Button1");
        Engine.RunFrame();
        Assert.Equal(0x4000u, ArchRivals_PeekControls(Scene.Get<IntPtr>(archRivals, "mGameUnit"), 0));
        Engine.RunFrames(700);
        Assert.Equal(6000, GameCenterBinding.scores["arcrival"]);
    }

    [Fact]
    public void ArchRivalsParsesItsStatsString()
    {
        int score, shotPercent, steals, rebounds;
        // The four comma-separated numbers come back in order as score, shot percent, steals and
        // rebounds.
        ArchRivals.Parse("2,5,2,7", out score, out shotPercent, out steals, out rebounds);
        Assert.Equal(new[] { 2, 5, 2, 7 }, new[] { score, shotPercent, steals, rebounds });
    }

    [Fact]
    public void NarcClearFlagDropsFireCoinAndStartAndKeepsTheStickAndJump()
    {
        Scene.Fresh();
        GameCenterBinding.Reset();
        Scene.StartSession("Narc", "narc", "eerom.rom", "image.rom", "program.rom");
        Joystick.hostPosition = new Vector3(1f, 0f, 0f);
        Scene.Hold("Button1");
        Scene.Hold("Button2");
        Engine.RunFrame();
        // With the stick right and both buttons held, the first frame carries five bits; on the
        // second frame, still held, only 0x8 and 0x40 remain.
        Assert.Equal(0x10000u | 0x1000000u | 0x8u | 0x20u | 0x40u, Narc_PeekControls(0));
        Engine.RunFrame();
        Joystick.hostPosition = Vector3.zero;
        Assert.Equal(0x8u | 0x40u, Narc_PeekControls(0));
        Engine.RunFrames(700);
        Assert.Equal(6000, GameCenterBinding.scores["narc"]);
    }
}
