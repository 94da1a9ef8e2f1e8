using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

// Rampage (its per-player control table) and Tapper (its direction buttons).
public class RampageTapperTests
{
    [DllImport("__Internal")]
    static extern uint Rampage_PeekControls(int player);
    [DllImport("__Internal")]
    static extern uint RBTapper_PeekControls(int player);

    static void Start(string scene, string game)
    {
        Scene.Fresh();
        GameCenterBinding.Reset();
        Scene.StartSession(scene, game, "tiles.rom", "sprites.rom", "program.rom");
    }

    [Fact]
    public void RampageJumpStaysHeldACoinPressesNoButtonAndTheSessionIsReported()
    {
        Start("Rampage", "rampage");
        Engine.RunFrame();
        Assert.Equal(0u, Rampage_PeekControls(0));
        Scene.Hold("Button2");
        Engine.RunFrames(2);
        Assert.Equal(0x1u, Rampage_PeekControls(0));
        Engine.RunFrames(700);
        Assert.Equal(5990, GameCenterBinding.scores["rampage"]);
    }

    [Fact]
    public void RampageSendsTheSelectedCharactersRow()
    {
        Scene.Fresh();
        PlayerPrefs.SetInt("rampageCharacter", 1);
        Scene.Roms("rampage", "tiles.rom", "sprites.rom", "program.rom");
        Scene.LoadGame("Rampage");
        Scene.Hold("Button1");
        Joystick.hostPosition = new Vector3(1f, 0f, 0f);
        Engine.RunFrame();
        Joystick.hostPosition = Vector3.zero;
        Assert.Equal(0x04u | 0x80u, Rampage_PeekControls(1));
    }

    [Fact]
    public void TapperDirectionButtonsReachTheCoreTintedAndTheSessionIsReported()
    {
        Start("RBTapper", "tapper");
        UIButton up = GameObject.Find("ButtonUp").GetComponent<UIButton>();
        up.OnInput(POINTER_INFO.INPUT_EVENT.PRESS);
        Engine.RunFrame();
        Assert.Equal(0x800u, RBTapper_PeekControls(0));
        Assert.True(up.color.r < 1f);
        Engine.RunFrames(700);
        Assert.Equal(6000, GameCenterBinding.scores["tapper"]);
        up.OnInput(POINTER_INFO.INPUT_EVENT.RELEASE);
        Assert.Equal(1f, up.color.r);
    }
}
