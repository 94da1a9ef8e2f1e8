// The start: a console host that plays the engine's part. It builds the named scene, runs frames and
// reads commands from standard input, one a line (see README.md).
using System;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "Arcade";
        string temp = Path.Combine(Path.GetTempPath(), "arcade");
        Application.streamingAssetsPath = Setting("ARCADE_STREAMING_ASSETS", Path.Combine(temp, "StreamingAssets"));
        Application.persistentDataPath = Setting("ARCADE_PERSISTENT_DATA", Path.Combine(temp, "PersistentData"));
        Resources.path = Path.GetFullPath(Environment.GetEnvironmentVariable("ARCADE_RESOURCES") ?? "Resources");
        Engine.SceneBuilder = Scenes.Build;
        Application.LoadLevel(scene);
        Engine.RunFrame();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            try { Run(words); }
            catch (Exception e) { Console.WriteLine("command failed: " + line + ": " + (e.InnerException ?? e)); }
        }
        Engine.Reset();
        PlayerPrefs.Save();
        return 0;
    }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "frames": Engine.RunFrames(int.Parse(w[1])); break;
            case "press": Button(w[1]).OnInput(POINTER_INFO.INPUT_EVENT.PRESS); Engine.RunFrame(); break;
            case "release": Button(w[1]).OnInput(POINTER_INFO.INPUT_EVENT.RELEASE); Engine.RunFrame(); break;
            case "send":
                Engine.Send(Find(w[1]), w[2], w.Skip(3).Select(Argument).ToArray());
                Engine.RunFrame();
                break;
            case "touch":
                POINTER_INFO info = new POINTER_INFO { evt = (POINTER_INFO.INPUT_EVENT)Enum.Parse(typeof(POINTER_INFO.INPUT_EVENT), w[1], true) };
                info.devicePos = info.deltaPos = new Vector3(float.Parse(w[2]), float.Parse(w[3]), 0f);
                info.cameraRay = new Ray(info.devicePos, Vector3.forward);
                Messager.Send(Messaging.TOUCH_GESTURE, info);
                Engine.RunFrame();
                break;
            case "stick": Joystick.hostPosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0f); break;
            case "load": Application.LoadLevel(w[1]); Engine.RunFrame(); break;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
    }

    static GameObject Find(string name)
    {
        return GameObject.Find(name) ?? throw new ArgumentException("no object named " + name);
    }

    static UIButton Button(string name)
    {
        return Find(name).GetComponent<UIButton>() ?? throw new ArgumentException(name + " is no button");
    }

    static object Argument(string word)
    {
        return float.TryParse(word, out float f) ? f : word;
    }

    static string Setting(string name, string fallback)
    {
        string path = Path.GetFullPath(Environment.GetEnvironmentVariable(name) ?? fallback);
        Directory.CreateDirectory(path);
        return path;
    }
}

/// <summary>The scenes as the engine would load them from their scene files.</summary>
public static class Scenes
{
    public static void Build(string name)
    {
        Debug.Log("Scene " + name + " loaded");
        if (G.GetCoreGameDef(name) != null) BuildGame();
        else if (name == "Arcade") BuildArcade();
    }

    // A game scene: its camera, cabinet art, the scene controller and the Game Center handler.
    static void BuildGame()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("Cabinet").AddComponent<MeshRenderer>();
        new GameObject("GameSceneController").AddComponent<GameSceneController>();
        new GameObject("GameCenter").AddComponent<GameCenterHandler>();
    }

    // The arcade: the controller with its screens and music, the camera man that walks between the
    // machines, the machines, the redemption counter and an unlock. Prefabs and clips are blank
    // placeholders; the screens' prefabs are kept inactive, as assets are.
    static void BuildArcade()
    {
        string[] machines = { "Atari", "Galaga", "SkeeBall" };
        string[] scenes = { "Gauntlet", "Joust", "Defender" };
        string[] clips = { "Atari\tWalk mesh 0", "Galaga\tWalk mesh 0", "SkeeBall mirrorWalk 0" };
        new GameObject("GUICamera").AddComponent<Camera>();
        new GameObject("GameCenter").AddComponent<GameCenterHandler>();

        GameObject cameraMan = new GameObject("CameraMan");
        new GameObject("Main Camera").AddComponent<Camera>().transform.parent = cameraMan.transform;
        cameraMan.AddComponent<FirstPersonController>();
        cameraMan.AddComponent<TouchControlFirstPersonController>();
        cameraMan.AddComponent<Rigidbody>().isKinematic = true;
        Animation walk = cameraMan.AddComponent<Animation>();
        foreach (string clip in clips) walk.AddClip(new AnimationClip { name = clip, length = 2f }, clip);
        CameraController cameraController = cameraMan.AddComponent<CameraController>();
        cameraController.MachineNames = machines;
        cameraController.lookAtTargets = new Transform[machines.Length];
        GameObject inspectBar = new GameObject("InspectModeControls");
        foreach (string button in new[] { "Play", "StartMiniGame", "GameCenter", "Leave" })
            new GameObject(button).AddComponent<UIButton>().transform.parent = inspectBar.transform;
        inspectBar.SetActive(false);
        cameraController.InspectModeControls = inspectBar;

        for (int i = 0; i < machines.Length; i++)
        {
            GameObject machine = new GameObject(machines[i]);
            machine.transform.position = new Vector3(4f * i, 0f, 3f);
            EmulatorLauncher launcher = machine.AddComponent<EmulatorLauncher>();
            launcher.SceneName = scenes[i];
            launcher.myName = machines[i];
            launcher.Gallery = new GameObject(machines[i] + "Gallery");
            launcher.Gallery.transform.parent = machine.transform;
            GameObject stop = new GameObject(machines[i] + "Stop");
            stop.transform.position = new Vector3(4f * i, 1.7f, 1f);
            cameraController.lookAtTargets[i] = stop.transform;
        }
        new GameObject("RedemptionCounter").AddComponent<RedemptionCounter>().myName = "RedemptionCounter";
        new GameObject("JoustUnlock").AddComponent<ArcadeUnlockable>().type = "Joust";
        new GameObject("PlayerHud").AddComponent<PlayerHud>().myPlayer = cameraController;

        ArcadeSceneController arcade = new GameObject("ArcadeSceneController").AddComponent<ArcadeSceneController>();
        GameObject start = new GameObject("GameStart");
        start.transform.position = new Vector3(0f, 1.7f, -6f);
        Serialized(arcade, "cameraGameStartTransform", start.transform);
        foreach (string screen in new[] { "titleLandscape", "titlePortrait", "mainMenuPortrait", "mainMenuLandscape", "unlockablesScreen",
            "scrollViewScreen", "firstPersonViewScreen", "gamesList", "creditsScreen", "unlockExamine", "iapShopLandscape" })
        {
            GameObject prefab = new GameObject(char.ToUpper(screen[0]) + screen.Substring(1));
            prefab.SetActive(false);
            Serialized(arcade, screen + "Prefab", prefab);
        }
        foreach (string clip in new[] { "backgroundAudioClip", "titleAudioClip", "tapToStartClip" })
            Serialized(arcade, clip, new AudioClip { name = clip });
    }

    // A serialized field, set as the scene file sets it.
    static void Serialized(object target, string field, object value)
    {
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }
}
