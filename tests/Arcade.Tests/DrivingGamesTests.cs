/*
 * Starts Spy Hunter and APB sessions with their ROMs. Through externs it reads back the wheel,
 * pedal and control bits each core was given, the reported score and APB's memory.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

// Spy Hunter and APB: wheel, pedal, buttons, Spy Hunter's clear flag and gear, APB's
// accelerometer filter and score reset.
public class DrivingGamesTests
{
    [DllImport("__Internal")] static extern uint SpyHunter_PeekControls(int player);
    [DllImport("__Internal")] static extern float SpyHunter_PeekWheel();
    [DllImport("__Internal")] static extern float SpyHunter_PeekPedal();
    [DllImport("__Internal")] static extern uint APB_PeekControls(int player);
    [DllImport("__Internal")] static extern float APB_PeekWheel();
    [DllImport("__Internal")] static extern float APB_PeekPedal();
    [DllImport("__Internal")] static extern bool APB_ReadMemBlock(byte[] data, int address, int size);

    /// <summary>
    /// Clears the scene and the Game Center record, so each test sees only its own scores.
    /// </summary>
    static EmuGameBase Start(string scene, string game, params string[] roms)
    {
        Scene.Fresh();
        GameCenterBinding.Reset();
        return Scene.StartSession(scene, game, roms);
    }

    [Fact]
    public void SpyHunterSteersShiftsFiresAndReportsTheSession()
    {
        EmuGameBase spyHunter = Start("SpyHunter", "spyhunt2", "alpha.rom", "tiles.rom", "sprites.rom", "program.rom");
        Joystick.hostPosition = new Vector3(-0.25f, 0f, 0f);
        Scene.Hold("GasPedal");
        Scene.Hold("Oil");
        Scene.Hold("Missile");
        Scene.Hold("Shifter");
        Engine.RunFrame();
        Joystick.hostPosition = Vector3.zero;
        // The stick's x reaches the wheel unchanged and held gas gives a full 255 pedal. On the
        // next frame only 0x100 is left of the three button bits, while high gear stays set.
        Assert.Equal(-0.25f, SpyHunter_PeekWheel());
        Assert.Equal(255f, SpyHunter_PeekPedal());
        Assert.Equal(0x100u | 0x200u | 0x10u, SpyHunter_PeekControls(0));
        Assert.True(Scene.Get<bool>(spyHunter, "mHighGear"));
        Engine.RunFrame();
        Assert.Equal(0x100u, SpyHunter_PeekControls(0));
        Assert.True(Scene.Get<bool>(spyHunter, "mHighGear"));
        // The wheel message shows during play and is gone or hidden once the session ends.
        Assert.True(GameObject.Find("WheelMessage").activeSelf);
        Engine.RunFrames(700);
        Assert.Equal(6000, GameCenterBinding.scores["spyhunt2"]);
        Assert.False(GameObject.Find("WheelMessage") != null && GameObject.Find("WheelMessage").activeSelf);
    }

    [Fact]
    public void ApbDrivesWithStickAndPedalAndClearsTheReportedScore()
    {
        Start("APB", "apb", "alpha.rom", "playfield.rom", "fixed.rom", "paged.rom", "mob.rom");
        Joystick.hostPosition = new Vector3(1f, 0f, 0f);
        Scene.Hold("GasPedal");
        Scene.Hold("Button3");
        Engine.RunFrame();
        Joystick.hostPosition = Vector3.zero;
        // Full right stick gives an APB wheel of 2, the gas a pedal of 1, and Button3 reads 0x8.
        Assert.Equal(2f, APB_PeekWheel());
        Assert.Equal(1f, APB_PeekPedal());
        Assert.Equal(0x8u, APB_PeekControls(0));
        Engine.RunFrames(700);
        Assert.Equal(6000, GameCenterBinding.scores["apb"]);
        // After the score is reported, the four bytes at 0x5004 read back as zero.
        byte[] score = new byte[4];
        APB_ReadMemBlock(score, 0x5004, 4);
        Assert.Equal(new byte[4], score);
    }

    [Fact]
    public void ApbAccelerometerSteeringIsLowPassFiltered()
    {
        EmuGameBase apb = Start("APB", "apb", "alpha.rom", "playfield.rom", "fixed.rom", "paged.rom", "mob.rom");
        apb.UsingAccelerometerScheme = true;
        Input.acceleration = new Vector3(1f, 0f, 0f);
        Engine.RunFrame();
        // One frame at full tilt gives a filtered value of a sixtieth while the wheel stays 0.
        // After sixty frames the value lies between 0.6 and 0.66 and the wheel reads 1. This fits
        // a step of a sixtieth toward the tilt each frame: 1 - (59/60)^60 is about 0.635.
        Assert.Equal(1f / 60f, Scene.Get<float>(apb, "mFilteredTilt"), 4);
        Assert.Equal(0f, APB_PeekWheel());
        Engine.RunFrames(59);
        Input.acceleration = Vector3.zero;
        Assert.InRange(Scene.Get<float>(apb, "mFilteredTilt"), 0.6f, 0.66f);
        Assert.Equal(1f, APB_PeekWheel());
    }
}
