using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

// J1-J5 for Defender through its game scene, and its clear flag.
public class DefenderTests
{
    [DllImport("__Internal")]
    static extern uint Defender_PeekControls(int player);

    static void Hold(string button)
    {
        GameObject.Find(button).GetComponent<UIButton>().OnInput(POINTER_INFO.INPUT_EVENT.PRESS);
    }

    [Fact]
    public void TheClearFlagLeavesThrustHeldAndTheSessionIsReported()
    {
        Scene.Fresh();
        GameCenterBinding.Reset();
        Scene.Roms("defender", "base.rom", "bank.rom");
        Scene.LoadGame("Defender");
        Scene.Press("ButtonAddCoin");
        GameObject.Find("Emulator").SendMessage("PressStart");
        Hold("Button2");
        Hold("Button1");
        Engine.RunFrame();
        Assert.Equal(0x0003u, Defender_PeekControls(0));
        Engine.RunFrame();
        Assert.Equal(0x0002u, Defender_PeekControls(0));
        Engine.RunFrames(700);
        Assert.Equal(6000, GameCenterBinding.scores["defender"]);
    }
}
