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
            catch (Exception e) { Console.WriteLine("command failed: " + line + ": " + e.Message); }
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
static class Scenes
{
    public static void Build(string name)
    {
        Debug.Log("Scene " + name + " loaded");
        if (G.GetCoreGameDef(name) != null) BuildGame();
    }

    // A game scene: its camera, cabinet art, the scene controller and the Game Center handler.
    static void BuildGame()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("Cabinet").AddComponent<MeshRenderer>();
        new GameObject("GameSceneController").AddComponent<GameSceneController>();
        new GameObject("GameCenter").AddComponent<GameCenterHandler>();
    }
}
