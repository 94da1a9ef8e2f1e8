// Stand-in for the Unity engine (UnityEngine): time, log, screen, player prefs, application
// folders, scene loading, resources and the few input and GUI calls the scripts make.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = 1f / 60f;
        public static float fixedDeltaTime { get; set; } = 1f / 60f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Random
    {
        /// <summary>
        /// The fixed seed gives the same sequence on every run. Unity seeds differently each time
        /// the player starts.
        /// </summary>
        static readonly System.Random mRandom = new System.Random(1);
        public static int Range(int min, int max) { return mRandom.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1136;
        public static int height { get; set; } = 640;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public enum KeyCode { X }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        /// <summary>The device's acceleration, which the host sets.</summary>
        public static Vector3 acceleration { get; set; }
        /// <summary>
        /// This always returns false; no key is ever reported as pressed.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return false; }
    }

    public static class GUI
    {
        /// <summary>
        /// This draws nothing.
        /// </summary>
        public static void Label(Rect position, string text) { }
    }

    public static class Application
    {
        static string mPersistent, mStreaming;

        /// <summary>Folders the host sets; by default folders under the system temp path.</summary>
        public static string persistentDataPath
        {
            get { return mPersistent ??= Folder("persistent"); }
            set { mPersistent = value; PlayerPrefs.Forget(); }
        }

        public static string streamingAssetsPath
        {
            get { return mStreaming ??= Folder("StreamingAssets"); }
            set { mStreaming = value; }
        }

        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>The scene's objects are replaced by the named scene's; when a scene was loaded
        /// before, the new scene's behaviours then get OnLevelWasLoaded (the first scene gets none).</summary>
        public static void LoadLevel(string name)
        {
            bool levelBefore = loadedLevelName != "";
            Engine.Reset();
            loadedLevelName = name;
            if (Engine.SceneBuilder != null) Engine.Load(() => Engine.SceneBuilder(name));
            if (levelBefore)
                foreach (Behaviour b in Engine.objects.SelectMany(o => o.components.OfType<Behaviour>()).ToList())
                    if (b.enabled && b.awoken && !b.destroyed) b.Message("OnLevelWasLoaded", 0);
        }

        /// <summary>
        /// This only logs the address and opens nothing.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        /// <summary>How the device reaches the internet; the host sets it (by default, Wi-Fi).</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        static string Folder(string name)
        {
            string path = Path.Combine(Path.GetTempPath(), "arcade", name);
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> mValues;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (mValues != null) return mValues;
                mValues = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) mValues[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return mValues;
            }
        }

        internal static void Forget() { mValues = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value ?? "")));
        }
    }

    public static class Resources
    {
        static readonly string[] kTextExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv" };
        static readonly string[] kImageExtensions = { ".png", ".jpg", ".jpeg" };

        /// <summary>The Resources folder the host sets.</summary>
        public static string path { get; set; } = "Resources";

        public static Object Load(string name) { return Load(name, typeof(Object)); }

        public static Object Load(string name, Type type)
        {
            string dir = Path.GetDirectoryName(Path.Combine(path, name));
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(name) + ".*").FirstOrDefault();
            if (file == null) return null;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Object asset;
            if (kTextExtensions.Contains(ext)) asset = new TextAsset(File.ReadAllText(file));
            else if (kImageExtensions.Contains(ext)) asset = new Texture2D(2, 2);
            else asset = new AudioClip();
            asset.name = Path.GetFileNameWithoutExtension(file);
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }
}
