/*
 * Runs Defender in its scene after laying down its ROMs, reading its native control bits and
 * writing its memory through externs.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

// Defender through its game scene, and its clear flag.
public class DefenderTests
{
    [DllImport("__Internal")]
    static extern uint Defender_PeekControls(int player);
    [DllImport("__Internal")]
    static extern void Defender_PokeMem8(int address, byte value);

    [Fact]
    public void TheClearFlagLeavesThrustHeldAndTheSessionIsReported()
    {
        Scene.Fresh();
        GameCenterBinding.Reset();
        Scene.Roms("defender", "base.rom", "bank.rom");
        Scene.LoadGame("Defender");
        Scene.Press("ButtonAddCoin");
        GameObject.Find("Emulator").SendMessage("PressStart");
        Scene.Hold("Button2");
        Scene.Hold("Button1");
        Engine.RunFrame();
        // Both held buttons read 0x3 on the first frame; on the next, still held, only 0x2
        // remains, and 700 frames later 6000 is reported.
        Assert.Equal(0x0003u, Defender_PeekControls(0));
        Engine.RunFrame();
        Assert.Equal(0x0002u, Defender_PeekControls(0));
        Engine.RunFrames(700);
        Assert.Equal(6000, GameCenterBinding.scores["defender"]);
    }

    [Fact]
    public void PlayerDiedIsRaisedOncePerExplosion()
    {
        Scene.Fresh();
        Scene.Roms("defender", "base.rom", "bank.rom");
        Scene.LoadGame("Defender");
        int deaths = 0;
        // PlayerDied is static, so the counting handler is removed in finally.
        Defender.DefenderPlayerDiedHandler died = () => deaths++;
        Defender.PlayerDied += died;
        try
        {
            Scene.Press("ButtonAddCoin");
            GameObject.Find("Emulator").SendMessage("PressStart");
            Engine.RunFrame();
            // Writing 30 to 0xA001 raises one event over three frames; writing 0 and then 30 again
            // raises a second, so each rise counts once.
            Defender_PokeMem8(0xA001, 30);
            Engine.RunFrames(3);
            Assert.Equal(1, deaths);
            Defender_PokeMem8(0xA001, 0);
            Engine.RunFrame();
            Defender_PokeMem8(0xA001, 30);
            Engine.RunFrame();
            Assert.Equal(2, deaths);
        }
        finally
        {
            Defender.PlayerDied -= died;
        }
    }
}
