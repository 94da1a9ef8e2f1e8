// The start: a console host that plays the engine's part. It builds the named scene, runs frames and
// reads commands from standard input, one a line (see README.md).
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Main points the engine's folders and content links at local places, loads a scene, then hands
/// each input line to Run. Commands other than stick, key and tilt run a frame after acting, so
/// their effects land before the next line is read; those three only set input state.
/// </summary>
static class Program
{
    /// <summary>
    /// Returns 0 once standard input ends. A failing command is printed and the loop goes on, but
    /// an exception during setup ends Main before any scene loads.
    /// </summary>
    static int Main(string[] args)
    {
        // With no argument the arcade is built. Any other name reaches Scenes.Build, which builds
        // a game scene only where G.GetCoreGameDef knows the name.
        string scene = args.Length > 0 ? args[0] : "Arcade";
        // The default folders sit under the system temp folder, so separate runs share persistent
        // data unless the environment variables point elsewhere.
        string temp = Path.Combine(Path.GetTempPath(), "arcade");
        // Setting creates the folder before anything reads or writes under it.
        Application.streamingAssetsPath = Setting("ARCADE_STREAMING_ASSETS", Path.Combine(temp, "StreamingAssets"));
        Application.persistentDataPath = Setting("ARCADE_PERSISTENT_DATA", Path.Combine(temp, "PersistentData"));
        // Unlike the two data folders, the resources folder is not created. Unset, it resolves
        // against the current working directory.
        Resources.path = Path.GetFullPath(Environment.GetEnvironmentVariable("ARCADE_RESOURCES") ?? "Resources");
        // Enum.Parse throws on a name that NetworkReachability lacks. This happens outside the
        // command loop's try, so a bad value stops the run.
        Application.internetReachability = Enum.Parse<NetworkReachability>(Environment.GetEnvironmentVariable("ARCADE_REACHABILITY") ?? "ReachableViaLocalAreaNetwork");
        // The content host that the news feed and the dynamic content come from: a server on this machine.
        Uri contentHost = new Uri(Environment.GetEnvironmentVariable("ARCADE_CONTENT_HOST") ?? "http://127.0.0.1:8000/");
        // The shared instance's links are rewritten in place before any level loads, so the
        // downloads that DownloadDefinitions starts read the rewritten links.
        DynamincNewsFeedTypes links = DynamincNewsFeedTypes.Instance;
        // Only each link's path is kept and resolved under contentHost. A path /feeds/news.xml
        // becomes feeds/news.xml, and the trimmed slash keeps it relative, so a host ending in a
        // folder and a slash keeps that folder in front of it.
        links.newsFeedLink = new Uri(contentHost, new Uri(links.newsFeedLink).AbsolutePath.TrimStart('/')).ToString();
        links.dynamicContentLink = new Uri(contentHost, new Uri(links.dynamicContentLink).AbsolutePath.TrimStart('/')).ToString();
        // Scenes.Build is handed to the engine as its scene builder before the first level is
        // loaded.
        Engine.SceneBuilder = Scenes.Build;
        Application.LoadLevel(scene);
        // One frame runs after the first load, before any command is read.
        Engine.RunFrame();

        string line;
        // ReadLine returns null at the end of input, which ends the loop.
        while ((line = Console.ReadLine()) != null)
        {
            // Splitting on single spaces with empty entries removed means "press  Play" still
            // gives two words; tabs are not separators.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines whose first word starts with # are skipped.
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            // Missing words, unparsable numbers and unknown object names all throw inside Run. The
            // inner exception is printed where there is one, so a wrapped exception shows its
            // cause.
            try { Run(words); }
            catch (Exception e) { Console.WriteLine("command failed: " + line + ": " + (e.InnerException ?? e)); }
        }
        // Prefs are saved only here, once input has ended and the engine has been reset.
        Engine.Reset();
        PlayerPrefs.Save();
        return 0;
    }

    /// <summary>
    /// Arguments are positional after the command word. A missing one throws
    /// IndexOutOfRangeException, which Main reports.
    /// </summary>
    static void Run(string[] w)
    {
        switch (w[0])
        {
            // frames N runs N frames in a row; N must parse as an int.
            case "frames": Engine.RunFrames(int.Parse(w[1])); break;
            // press and release call the button's OnInput directly, without the touch system.
            // Button throws if the object has no UIButton.
            case "press": Button(w[1]).OnInput(POINTER_INFO.INPUT_EVENT.PRESS); Engine.RunFrame(); break;
            case "release": Button(w[1]).OnInput(POINTER_INFO.INPUT_EVENT.RELEASE); Engine.RunFrame(); break;
            case "send":
                // Each word after the message name becomes a float where it parses as one, else a
                // string. For example, "send Player AddScore 10 bonus" passes 10f and "bonus".
                Engine.Send(Find(w[1]), w[2], w.Skip(3).Select(Argument).ToArray());
                Engine.RunFrame();
                break;
            case "touch":
                // The event name is matched ignoring case, so "touch press 100 200" gives
                // INPUT_EVENT.PRESS at screen point (100, 200).
                POINTER_INFO info = new POINTER_INFO { evt = (POINTER_INFO.INPUT_EVENT)Enum.Parse(typeof(POINTER_INFO.INPUT_EVENT), w[1], true) };
                // deltaPos is set equal to devicePos, not to a change from an earlier touch.
                info.devicePos = info.deltaPos = new Vector3(float.Parse(w[2]), float.Parse(w[3]), 0f);
                // The ray starts at the touch point and points along +z.
                info.cameraRay = new Ray(info.devicePos, Vector3.forward);
                // TOUCH_GESTURE subscribers receive the info; a mini-game that called
                // ActivateInput forwards it to its own OnInput.
                Messager.Send(Messaging.TOUCH_GESTURE, info);
                Engine.RunFrame();
                break;
            // stick only sets the host joystick position; no frame runs.
            case "stick": Joystick.hostPosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0f); break;
            case "key":
                // Only the key word's first character counts. Any third word other than "down"
                // releases the key.
                if (w[2] == "down") iCadeController.keysDown.Add(w[1][0]);
                else iCadeController.keysDown.Remove(w[1][0]);
                break;
            // tilt sets the accelerometer reading; no frame runs.
            case "tilt": Input.acceleration = new Vector3(float.Parse(w[1]), float.Parse(w[2]), float.Parse(w[3])); break;
            case "turn":
                // The device turns: the screen's orientation and its sides follow, then the event fires.
                Screen.orientation = Enum.Parse<ScreenOrientation>(w[1]);
                // Both portrait orientations count as portrait; every other value counts as
                // landscape.
                bool portrait = Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown;
                // Width and height swap only when the sides disagree with the new orientation. At
                // 1024×768, turning to Portrait swaps to 768×1024, and a later PortraitUpsideDown
                // leaves that as is.
                if (portrait != Screen.height > Screen.width) (Screen.width, Screen.height) = (Screen.height, Screen.width);
                // The event fires after the sides are updated, so handlers read the new screen
                // size.
                Observer.FireEvent("OrientationChange", Screen.orientation);
                Engine.RunFrame();
                break;
            case "tap":
                // A touch on the object's collider, as the touch system delivers it.
                GameObject tapped = Find(w[1]);
                // The ray starts one unit in front of the object, on the −z side, and points along
                // +z through its position.
                Ray ray = new Ray(tapped.transform.position - Vector3.forward, Vector3.forward);
                // OnClick and then OnRelease are sent. DontRequireReceiver lets objects without
                // these handlers take the tap without an error.
                tapped.SendMessage("OnClick", ray, SendMessageOptions.DontRequireReceiver);
                tapped.SendMessage("OnRelease", ray, SendMessageOptions.DontRequireReceiver);
                Engine.RunFrame();
                break;
            // load replaces the scene through the same builder, then runs a frame.
            case "load": Application.LoadLevel(w[1]); Engine.RunFrame(); break;
            case "fire": Observer.FireEvent(w[1]); Engine.RunFrame(); break;
            // The first object gets OnCollisionEnter with a Collision built from the second; both
            // names must exist.
            case "collide": Engine.Send(Find(w[1]), "OnCollisionEnter", new Collision(Find(w[2]))); Engine.RunFrame(); break;
            // The first object gets OnTriggerEnter with the second object's collider.
            case "trigger": Engine.Send(Find(w[1]), "OnTriggerEnter", Find(w[2]).collider); Engine.RunFrame(); break;
            // Unknown commands are printed, not thrown, and run no frame.
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
    }

    /// <summary>
    /// Turns a failed name lookup into an ArgumentException, so the command loop reports the name.
    /// </summary>
    static GameObject Find(string name)
    {
        return GameObject.Find(name) ?? throw new ArgumentException("no object named " + name);
    }

    static UIButton Button(string name)
    {
        // Throws where the named object exists but has no UIButton.
        return Find(name).GetComponent<UIButton>() ?? throw new ArgumentException(name + " is no button");
    }

    static object Argument(string word)
    {
        // float.TryParse uses the current culture, so under a comma-decimal culture "1.5" stays a
        // string. Words such as "NaN" parse as floats.
        return float.TryParse(word, out float f) ? f : word;
    }

    static string Setting(string name, string fallback)
    {
        // The value comes from the variable or the fallback and is made absolute against the
        // working directory. CreateDirectory does nothing when the folder already exists.
        string path = Path.GetFullPath(Environment.GetEnvironmentVariable(name) ?? fallback);
        Directory.CreateDirectory(path);
        return path;
    }
}

/// <summary>The scenes as the engine would load them from their scene files.</summary>
public static class Scenes
{
    /// <summary>
    /// A game definition is checked before the arcade name. Any name that matches neither only logs
    /// its load and builds nothing.
    /// </summary>
    public static void Build(string name)
    {
        Debug.Log("Scene " + name + " loaded");
        if (G.GetCoreGameDef(name) != null) BuildGame();
        else if (name == "Arcade") BuildArcade();
    }

    // A game scene: its camera, cabinet art, the scene controller and the Game Center handler.
    static void BuildGame()
    {
        // A game scene gets only these four objects.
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
        // The machine loop reads machines and scenes at the same index, so machine i launches
        // scenes[i] and the two arrays keep equal lengths.
        string[] machines = { "Atari", "Galaga", "SkeeBall" };
        string[] scenes = { "Gauntlet", "Joust", "Defender" };
        // These only name the walk animation's clips; each is added under its own name and is two
        // seconds long.
        string[] clips = { "Atari\tWalk mesh 0", "Galaga\tWalk mesh 0", "SkeeBall mirrorWalk 0" };
        new GameObject("GUICamera").AddComponent<Camera>();
        new GameObject("GameCenter").AddComponent<GameCenterHandler>();

        GameObject cameraMan = new GameObject("CameraMan");
        // The camera is a child of CameraMan. CameraManipulator finds it through
        // GetComponentInChildren, and zeroing its local position puts it at CameraMan.
        new GameObject("Main Camera").AddComponent<Camera>().transform.parent = cameraMan.transform;
        cameraMan.AddComponent<FirstPersonController>();
        cameraMan.AddComponent<TouchControlFirstPersonController>();
        // The rigidbody is kinematic.
        cameraMan.AddComponent<Rigidbody>().isKinematic = true;
        Animation walk = cameraMan.AddComponent<Animation>();
        foreach (string clip in clips) walk.AddClip(new AnimationClip { name = clip, length = 2f }, clip);
        CameraController cameraController = cameraMan.AddComponent<CameraController>();
        cameraController.MachineNames = machines;
        // Sized like machines and filled one stop per machine in the loop below.
        cameraController.lookAtTargets = new Transform[machines.Length];
        GameObject inspectBar = new GameObject("InspectModeControls");
        foreach (string button in new[] { "Play", "StartMiniGame", "GameCenter", "Leave" })
            new GameObject(button).AddComponent<UIButton>().transform.parent = inspectBar.transform;
        // The inspect bar with its four buttons starts inactive.
        inspectBar.SetActive(false);
        cameraController.InspectModeControls = inspectBar;

        for (int i = 0; i < machines.Length; i++)
        {
            GameObject machine = new GameObject(machines[i]);
            // Machines stand 4 units apart along x at z = 3: Atari at 0, Galaga at 4, SkeeBall at
            // 8. Each stop is 1.7 up and 2 units nearer the start point.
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
        // The pool table goes on Atari and skee-ball on SkeeBall; Galaga gets no mini-game.
        BuildPoolTable(GameObject.Find("Atari").transform);
        BuildSkeeBallMachine(GameObject.Find("SkeeBall").transform);
        // This needs GUICamera, created earlier, because it finds that object by name and adds the
        // HUD to it.
        BuildNewsFeedAndContent();
        new GameObject("RedemptionCounter").AddComponent<RedemptionCounter>().myName = "RedemptionCounter";
        new GameObject("JoustUnlock").AddComponent<ArcadeUnlockable>().type = "Joust";
        // The HUD's player is the camera controller built above.
        new GameObject("PlayerHud").AddComponent<PlayerHud>().myPlayer = cameraController;

        ArcadeSceneController arcade = new GameObject("ArcadeSceneController").AddComponent<ArcadeSceneController>();
        GameObject start = new GameObject("GameStart");
        start.transform.position = new Vector3(0f, 1.7f, -6f);
        // Serialized sets the controller's field by reflection, private or not.
        Serialized(arcade, "cameraGameStartTransform", start.transform);
        foreach (string screen in new[] { "titleLandscape", "titlePortrait", "mainMenuPortrait", "mainMenuLandscape", "unlockablesScreen",
            "scrollViewScreen", "firstPersonViewScreen", "gamesList", "creditsScreen", "unlockExamine", "iapShopLandscape" })
        {
            // The object is named with its first letter in upper case. For example, field
            // titleLandscapePrefab gets an object "TitleLandscape".
            GameObject prefab = new GameObject(char.ToUpper(screen[0]) + screen.Substring(1));
            prefab.SetActive(false);
            Serialized(arcade, screen + "Prefab", prefab);
        }
        Clips(arcade, "backgroundAudioClip", "titleAudioClip", "tapToStartClip");
    }

    // The news feed HUD on the GUI camera (its image holding the feed's content, off until a feed
    // shows), the confirm popup, the content downloader and the objects whose textures and frames
    // the content definition replaces.
    static void BuildNewsFeedAndContent()
    {
        // The HUD lives on the GUI camera, found by name.
        NewsFeedHUD hud = GameObject.Find("GUICamera").AddComponent<NewsFeedHUD>();
        hud.fullscreen = new GameObject("NewsFeedFullscreen");
        hud.fullscreen.AddComponent<UITexture>();
        // The feed's content component starts disabled.
        hud.fullscreen.AddComponent<DynamicNewsFeedContent>().enabled = false;
        hud.close = new GameObject("NewsFeedClose");
        hud.newsFeedTapIcon = new GameObject("NewsFeedTapIcon");
        // Close, tap icon and fullscreen image become children of the HUD and start inactive.
        foreach (GameObject part in new[] { hud.fullscreen, hud.close, hud.newsFeedTapIcon })
        {
            part.transform.parent = hud.transform;
            part.SetActive(false);
        }
        new GameObject("Popup").AddComponent<PopupUI>();
        new GameObject("DynamicContentDownloader").AddComponent<DynamicContentDownloader>();
        GameObject poster = new GameObject("arcade_poster");
        poster.AddComponent<MeshRenderer>();
        poster.AddComponent<DynamicTextureContent>();
        GameObject tv = new GameObject("arcade_tv");
        tv.AddComponent<MeshRenderer>();
        // All four frames are null. DynamicContent.Apply skips null frames, so the tv gets nothing
        // until its frames are filled.
        tv.AddComponent<DynamicFramesContent>().frames = new Texture2D[4];
    }

    // The pool table: sixteen balls racked on the table, its walls and six pockets, the pool gui and
    // the force arrow.
    static void BuildPoolTable(Transform machine)
    {
        // The table stands 4 units beyond the Atari machine, at (0, 0, 7).
        PoolMiniGame pool = MiniGame<PoolMiniGame>(machine, "PoolTable", new Vector3(0f, 0f, 4f));
        GameObject table = pool.gameObject;
        pool.tableCenter = table.transform;
        // Each min value stays below its max.
        pool.minForce = 50f; pool.maxForce = 400f; pool.hittingStrength = 2f; pool.timeForBallToSink = 0.5f;
        pool.minDistanceFromFocus = 1f; pool.maxDistanceFromFocus = 3f; pool.minHeightFromFocus = 0.5f; pool.maxHeightFromFocus = 1.5f;
        pool.minPitch = 30f; pool.maxPitch = 60f; pool.yawDeltaSensitivity = 0.1f; pool.distanceDeltaSensitivity = 0.01f; pool.cameraLerpTime = 0.5f;
        pool.alphaValueFull = 1f; pool.alphaValueGone = 0.3f;
        Clips(pool, "HitBallAudioClip", "SinkAudioClip", "HitWallClip", "RackingBallClip", "CongratulationsClip", "YouLoseClip");
        GameObject[] walls = new GameObject[4];
        string[] wallNames = { "NorthWall", "SouthWall", "WestWall", "EastWall" };
        // Walls are assigned by index, in the order North, South, West, East.
        for (int i = 0; i < 4; i++) (walls[i] = new GameObject(wallNames[i])).transform.parent = table.transform;
        pool.northWall = walls[0]; pool.southWall = walls[1]; pool.westWall = walls[2]; pool.eastWall = walls[3];
        for (int i = 1; i <= 6; i++)
        {
            GameObject pocket = new GameObject("Pocket" + i);
            pocket.AddComponent<Collider>();
            pocket.transform.parent = table.transform;
            // Odd pockets sit at x = −0.8 and even ones at 0.8. Integer division gives z = −1.4
            // for pockets 1–2, 0 for 3–4 and 1.4 for 5–6, so two rails of three.
            pocket.transform.localPosition = new Vector3(i % 2 == 0 ? 0.8f : -0.8f, 0f, ((i - 1) / 2 - 1) * 1.4f);
        }
        for (int i = 0; i < 16; i++)
        {
            GameObject ball = new GameObject(i == 0 ? "CueBall" : "Ball" + i);
            ball.transform.parent = table.transform;
            // The cue ball sits at z = −0.7. Integer division racks the rest in rows: balls 1–4 at
            // z 0.5 (x −0.1 to 0.2), 5–9 at 0.6, 10–14 at 0.7, and 15 alone at (−0.2, 0.8).
            ball.transform.localPosition = i == 0 ? new Vector3(0f, 0.05f, -0.7f) : new Vector3((i % 5 - 2) * 0.1f, 0.05f, 0.5f + i / 5 * 0.1f);
            ball.AddComponent<Collider>();
            Rigidbody body = ball.AddComponent<Rigidbody>();
            // Balls ignore gravity and slow under a drag of 2.
            body.useGravity = false;
            body.drag = 2f;
            // Each ball's number is its index, so the cue ball is 0.
            ball.AddComponent<PoolBall>().number = i;
        }
        GameObject gui = new GameObject("PoolGui");
        // The gui prefab starts inactive and holds one child per numbered ball, 1 to 15.
        gui.SetActive(false);
        gui.AddComponent<PoolGui>();
        for (int i = 1; i < 16; i++) new GameObject("Ball" + i).transform.parent = gui.transform;
        pool.poolGuiPrefab = gui;
        // The force arrow is created at the root, not under the table.
        pool.forceArrow = new GameObject("ForceArrow").AddComponent<Arrow>();
        // The table's own collider serves as the touch area.
        pool.touchCollider = table.AddComponent<Collider>();
    }

    // The skee-ball machine: its screen's touch collider, the ball it rolls, the buckets (CORE
    // triggers, their score the material's name), the nine gui balls and the nine on the machine.
    static void BuildSkeeBallMachine(Transform machine)
    {
        // The machine stands at the SkeeBall position plus (0, 0, 1), which is (8, 0, 4).
        SkeeBallMiniGame game = MiniGame<SkeeBallMiniGame>(machine, "SkeeBallMachine", new Vector3(0f, 0f, 1f));
        GameObject skee = game.gameObject;
        game.minForce = 100f; game.maxForce = 500f; game.xOriginClamp = 0.2f; game.baseHorizForce = 10f; game.resetTime = 1f;
        Clips(game, "StartGameAudioClip", "RollClip", "StartAudioClip", "StartAudioClip2", "EndAudioClip");
        GameObject screen = new GameObject("screen_touch_collider_landscape");
        screen.transform.parent = skee.transform;
        // This is a world position, set after parenting, not an offset from the machine.
        screen.transform.position = new Vector3(10f, 2f, 5f);
        screen.AddComponent<Collider>();
        game.GameArea = screen;

        GameObject ball = new GameObject("SkeeBallBall");
        ball.transform.parent = skee.transform;
        ball.AddComponent<Collider>();
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<AudioSource>();
        SkeeBall skeeBall = ball.AddComponent<SkeeBall>();
        skeeBall.resetTime = 1f;
        Clips(skeeBall, "HitAudioClip", "Score10Clip", "Score20Clip", "Score30Clip", "Score40Clip", "Score50Clip", "Score100Clip");
        // The rolling ball starts inactive.
        ball.SetActive(false);
        game.skeeBall = ball;
        foreach (int score in new[] { 10, 20, 30, 40, 50, 100 })
        {
            GameObject bucket = new GameObject("Bucket" + score);
            bucket.transform.parent = skee.transform;
            GameObject core = new GameObject("CORE");
            core.transform.parent = bucket.transform;
            core.AddComponent<Collider>();
            // Each bucket's CORE material is named by its score, so Bucket50's CORE has material
            // "50".
            core.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = score.ToString() };
        }

        GameObject guiBalls = new GameObject("SkeeBallGui");
        guiBalls.SetActive(false);
        GameObject holder = new GameObject("BallHolder");
        holder.transform.parent = skee.transform;
        SkeeBallMachineBallHolder holderBalls = holder.AddComponent<SkeeBallMachineBallHolder>();
        holderBalls.balls = new GameObject[9];
        // Nine gui balls go under the inactive SkeeBallGui, and nine machine balls go under the
        // holder on the machine.
        for (int i = 0; i < 9; i++)
        {
            GameObject guiBall = new GameObject("GuiBall" + i);
            guiBall.AddComponent<MeshRenderer>();
            guiBall.transform.parent = guiBalls.transform;
            (holderBalls.balls[i] = new GameObject("MachineBall" + i)).AddComponent<MeshRenderer>();
            holderBalls.balls[i].transform.parent = holder.transform;
        }
        game.skeeBallGui = guiBalls;

        GameObject emulator = new GameObject("SkeeBallEmulator");
        emulator.transform.parent = skee.transform;
        // The emulator is a child of the skee-ball machine. StartGamePlay searches its parent's
        // children, which include the machine itself, so it finds this SkeeBallMiniGame.
        GalagaEmulator galaga = emulator.AddComponent<GalagaEmulator>();
        galaga.galagaGame = "skeeball";
        galaga.MachineControls = new GameObject("MachineControls");
        galaga.MachineControls.AddComponent<HideMachineControls>();
        galaga.portraitUI = new GameObject("PortraitUI");
        new GameObject("PortraitControls").AddComponent<ControlsHiderPortrait>().transform.parent = galaga.portraitUI.transform;
        galaga.KeyboardInputObject = new GameObject("KeyboardInput");
        galaga.KeyboardInputObject.AddComponent<UIControlKeyboard>();
        game.galagaEmulator = galaga;
    }

    // A mini-game's machine at the machine stop, with its audio source.
    static T MiniGame<T>(Transform machine, string name, Vector3 offset) where T : InspectableMiniGame, new()
    {
        // The position is set in world space after parenting, so the offset counts from the
        // machine's world position.
        GameObject game = new GameObject(name);
        game.transform.parent = machine;
        game.transform.position = machine.position + offset;
        game.AddComponent<AudioSource>();
        T miniGame = game.AddComponent<T>();
        // The game's myName matches its object's name.
        miniGame.myName = name;
        return miniGame;
    }

    // Blank audio clips, each named like its field.
    static void Clips(object target, params string[] fields)
    {
        // A misspelled field makes GetField return null, and SetValue then throws, ending the
        // scene build.
        foreach (string field in fields) Serialized(target, field, new AudioClip { name = field });
    }

    // A serialized field, set as the scene file sets it.
    static void Serialized(object target, string field, object value)
    {
        // Public and private instance fields of the object's own type are found. Private fields
        // declared only on a base class are not.
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }
}
