/*
 * Drives the arcade scene as Scenes.Build lays it out, using the controller singleton, fake
 * touches sent on the messaging channel and whole engine frames. Each test starts with LoadArcade.
 * EnterArcade then moves past the title into the walkable arcade. Asserts read state right after a
 * call where the change is immediate, and after a run of frames where a move or turn needs time to
 * finish.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The arcade's states, walking it, inspecting a machine and the unlockables, through the arcade
// scene as the start builds it.
public class ArcadeSceneTests
{
    /// <summary>
    /// Clears the scene, installs the builder, loads "Arcade" and runs one frame so its objects
    /// start before the singleton is read.
    /// </summary>
    internal static ArcadeSceneController LoadArcade()
    {
        Scene.Fresh();
        Engine.SceneBuilder = Scenes.Build;
        Application.LoadLevel("Arcade");
        Engine.RunFrame();
        return ArcadeSceneController.Instance;
    }

    /// <summary>
    /// The same point goes into devicePos and deltaPos, so a DRAG's x and y are read as the
    /// movement; the ray points straight along +z from that point.
    /// </summary>
    internal static void Touch(POINTER_INFO.INPUT_EVENT evt, float x, float y)
    {
        POINTER_INFO info = new POINTER_INFO { evt = evt, devicePos = new Vector3(x, y, 0f), deltaPos = new Vector3(x, y, 0f) };
        info.cameraRay = new Ray(info.devicePos, Vector3.forward);
        Messager.Send(Messaging.TOUCH_GESTURE, info);
    }

    /// <summary>
    /// The tap leaves the title screen, and the 40 frames let the change to the arcade settle
    /// before the test reads positions.
    /// </summary>
    internal static void EnterArcade(ArcadeSceneController arcade)
    {
        Touch(POINTER_INFO.INPUT_EVENT.TAP, 1f, 1f);
        arcade.SetStateToArcade();
        Engine.RunFrames(40);
    }

    [Fact]
    public void TitleTapMenusAndTheStateStack()
    {
        ArcadeSceneController arcade = LoadArcade();
        Assert.Equal(ArcadeSceneController.StateEnum.TitleScreen, arcade.State);
        AudioSource music = arcade.GetComponent<AudioSource>();
        Assert.Equal("titleAudioClip", music.clip.name);
        Assert.True(music.isPlaying);
        Assert.NotNull(GameObject.Find("TitleLandscape"));

        // After the event and one frame, the portrait title has replaced the landscape one.
        Screen.orientation = ScreenOrientation.Portrait;
        Observer.FireEvent("OrientationChange", ScreenOrientation.Portrait);
        Engine.RunFrame();
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Assert.NotNull(GameObject.Find("TitlePortrait"));
        Assert.Null(GameObject.Find("TitleLandscape"));

        // The first tap leaves the title for the main menu and switches the music clip; a second
        // tap leaves the menu as it is.
        Touch(POINTER_INFO.INPUT_EVENT.TAP, 1f, 1f);
        Assert.Equal(ArcadeSceneController.StateEnum.MainMenu, arcade.State);
        Assert.Equal("backgroundAudioClip", music.clip.name);
        Touch(POINTER_INFO.INPUT_EVENT.TAP, 1f, 1f);
        Assert.Equal(ArcadeSceneController.StateEnum.MainMenu, arcade.State);

        // Credits, GamesList and Credits again, then one step back, lands on MainMenu rather than
        // GamesList; a step back from TitleScreen stays there.
        arcade.SetState(ArcadeSceneController.StateEnum.Credits);
        arcade.SetState(ArcadeSceneController.StateEnum.GamesList);
        arcade.SetState(ArcadeSceneController.StateEnum.Credits);
        arcade.SetToPreviousState();
        Assert.Equal(ArcadeSceneController.StateEnum.MainMenu, arcade.State);
        arcade.SetToPreviousState();
        Assert.Equal(ArcadeSceneController.StateEnum.TitleScreen, arcade.State);
        arcade.SetToPreviousState();
        Assert.Equal(ArcadeSceneController.StateEnum.TitleScreen, arcade.State);
    }

    [Fact]
    public void WalkingWrapsAroundAtBothEndsAndAnnouncesTheMachine()
    {
        ArcadeSceneController arcade = LoadArcade();
        int announced = 0;
        // ChangedLocation is static, so the counting handler is removed in finally to keep it out
        // of later tests.
        ArcadeSceneController.ChangedLocationHandler count = () => announced++;
        ArcadeSceneController.ChangedLocation += count;
        try
        {
            EnterArcade(arcade);
            Assert.Equal("Atari", arcade.CurrentMachine.name);
            // From Atari, two back-steps end on SkeeBall, and one forward step returns to Atari,
            // so the line of machines wraps round.
            arcade.MoveToPreviousMachine();
            arcade.MoveToPreviousMachine();
            Engine.RunFrames(130);
            Assert.Equal("SkeeBall", arcade.CurrentMachine.name);
            arcade.MoveToNextMachine();
            Engine.RunFrames(130);
            Assert.Equal("Atari", arcade.CurrentMachine.name);
            arcade.MoveToMachine("Galaga");
            Engine.RunFrames(40);
            Assert.Equal("Galaga", arcade.CurrentMachine.name);
            // The two back-steps, the forward step and the jump to Galaga make four announcements.
            Assert.Equal(4, announced);

            // In FreeRoam, MoveToNextMachine leaves the current machine unchanged; going back to
            // Snapped puts the camera man at x 4, checked to three decimals.
            arcade.ChangeCameraMode();
            Assert.Equal(ArcadeSceneController.ViewEnum.FreeRoam, arcade.CameraView);
            arcade.MoveToNextMachine();
            Engine.RunFrames(130);
            Assert.Equal("Galaga", arcade.CurrentMachine.name);
            arcade.ChangeCameraMode();
            Assert.Equal(ArcadeSceneController.ViewEnum.Snapped, arcade.CameraView);
            Assert.Equal(new Vector3(4f, 0f, 3f).x, GameObject.Find("CameraMan").transform.position.x, 3);
        }
        finally
        {
            ArcadeSceneController.ChangedLocation -= count;
        }
    }

    [Fact]
    public void ADragTurnsTheViewWithinItsClamp()
    {
        ArcadeSceneController arcade = LoadArcade();
        EnterArcade(arcade);
        CameraController camera = GameObject.Find("CameraMan").GetComponent<CameraController>();
        // A fifth of the screen width reads as 20 degrees of yaw; the next drag, half a width
        // across and twice the height down, reads at the clamp, 45 and -45.
        Touch(POINTER_INFO.INPUT_EVENT.DRAG, Screen.width * 0.2f, 0f);
        float x, y;
        camera.GetRotationMagnitude(out x, out y);
        Assert.Equal(20f, y, 3);
        Touch(POINTER_INFO.INPUT_EVENT.DRAG, Screen.width * 0.5f, -Screen.height * 2f);
        camera.GetRotationMagnitude(out x, out y);
        Assert.Equal(45f, y, 3);
        Assert.Equal(-45f, x, 3);
        // Releasing the touch sets the yaw back to zero.
        Touch(POINTER_INFO.INPUT_EVENT.RELEASE, 0f, 0f);
        camera.GetRotationMagnitude(out x, out y);
        Assert.Equal(0f, y);

        // With no PathLead in the scene the camera man leads its own path, and stays.
        camera.ActivateInspectMode();
        camera.ActivateInspectMode();
        Engine.RunFrame();
        Assert.NotNull(GameObject.Find("CameraMan"));
    }

    [Fact]
    public void AnInspectedMachinePivotsWithinItsCapAndStartsItsGame()
    {
        ArcadeSceneController arcade = LoadArcade();
        // The Joust ROMs are laid down first, because Play at the Galaga cabinet loads the Joust
        // scene and its emulator must initialize there.
        Scene.Roms("joust", "base.rom", "bank.rom");
        EnterArcade(arcade);
        arcade.MoveToMachine("Galaga");
        Engine.RunFrames(40);
        // With Galaga reached, a tap starts inspecting it, and 40 frames let the camera get there.
        Touch(POINTER_INFO.INPUT_EVENT.TAP, 1f, 1f);
        Engine.RunFrames(40);
        EmulatorLauncher galaga = GameObject.Find("Galaga").GetComponent<EmulatorLauncher>();
        Assert.False(GameObject.Find("GalagaGallery") != null);
        // A half-width drag turns the cabinet only as far as its 30-degree cap, read from the
        // private totalRotation.
        Touch(POINTER_INFO.INPUT_EVENT.DRAG, Screen.width * 0.5f, 0f);
        Assert.Equal(30f, Scene.Get<float>(galaga, "totalRotation"), 3);
        Assert.Null(GameObject.Find("StartMiniGame"));
        Scene.Press("Play");
        Assert.Equal("Joust", Application.loadedLevelName);
        Engine.RunFrames(2);
        Assert.True(Scene.Get<bool>(GameObject.Find("Emulator").GetComponent<EmuGameBase>(), "mInitialized"));
        // Reloading Arcade after the game returns straight to the Arcade state, not the title.
        Application.LoadLevel("Arcade");
        Engine.RunFrame();
        Assert.Equal(ArcadeSceneController.StateEnum.Arcade, ArcadeSceneController.Instance.State);
    }

    [Fact]
    public void TheCounterOpensTheUnlockablesWhereAnUnlockTurnsAndComesToRest()
    {
        ArcadeSceneController arcade = LoadArcade();
        EnterArcade(arcade);
        // Entering inspection at the redemption counter switches the controller to Unlockables at
        // once.
        GameObject.Find("RedemptionCounter").GetComponent<RedemptionCounter>().EnterInspection();
        Assert.Equal(ArcadeSceneController.StateEnum.Unlockables, arcade.State);

        GameObject unlock = GameObject.Find("JoustUnlock");
        arcade.SetStateToExamineUnlock(unlock);
        Engine.RunFrame();
        Assert.Equal(ArcadeSceneController.StateEnum.UnlockExamine, arcade.State);
        UnlockExaminer examiner = unlock.GetComponent<UnlockExaminer>();
        // A full-width drag to the left gives xCurrRotate 8.
        Touch(POINTER_INFO.INPUT_EVENT.DRAG, -Screen.width, 0f);
        Assert.Equal(8f, Scene.Get<float>(examiner, "xCurrRotate"), 3);
        Touch(POINTER_INFO.INPUT_EVENT.RELEASE, 0f, 0f);
        Engine.RunFrame();
        Assert.NotEqual(Quaternion.identity, unlock.transform.rotation);
        // The unlock comes to rest where the drag left it, 8 degrees round, and turns no further.
        float turned = 0f;
        for (int i = 0; i < 40; i++)
        {
            Engine.RunFrame();
            turned = Mathf.Max(turned, Mathf.Abs(unlock.transform.rotation.eulerAngles.y));
        }
        Assert.Equal(8f, turned, 1);
        Assert.Equal(0f, Scene.Get<float>(examiner, "xCurrRotate"));

        // Stepping back removes the UnlockExaminer after a frame and returns to Unlockables; going
        // to the arcade then leaves the camera out of inspect mode.
        arcade.SetToPreviousState();
        Engine.RunFrame();
        Assert.Null(unlock.GetComponent<UnlockExaminer>());
        Assert.Equal(ArcadeSceneController.StateEnum.Unlockables, arcade.State);
        arcade.SetStateToArcade();
        Assert.Equal(ArcadeSceneController.StateEnum.Arcade, arcade.State);
        Assert.False(GameObject.Find("CameraMan").GetComponent<CameraController>().IsInspecting);
    }
}
