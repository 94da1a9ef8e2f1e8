// Stand-in for the Unity engine (UnityEngine): assets, renderers, audio, cameras, animation, plain
// physics and the WWW download. Textures have a size and no pixels; audio records what it plays.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        static int sNextId = 1;
        readonly int mId = sNextId++;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public int GetNativeTextureID() { return mId; }

        public bool LoadImage(byte[] data)
        {
            // PNG: width and height sit big-endian at bytes 16 and 20 of the IHDR chunk.
            if (data == null || data.Length < 24 || data[1] != 'P') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; } = new Material();
        public Material sharedMaterial { get { return material; } set { material = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        float mStartTime;
        bool mPlaying, mPaused;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;

        public bool isPlaying
        {
            get { return mPlaying && !mPaused && clip != null && (loop || Time.time - mStartTime < clip.length); }
        }

        /// <summary>Plays the clip once from a new object at the position.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            GameObject one = new GameObject("One shot audio");
            one.transform.position = position;
            AudioSource source = one.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
        }

        public void Play()
        {
            if (clip == null) return;
            mPlaying = true;
            mPaused = false;
            mStartTime = Time.time;
            Debug.Log("Audio: " + gameObject.name + " plays " + clip.name + (loop ? " (loop)" : ""));
        }

        public void Stop() { mPlaying = false; }
        public void Pause() { mPaused = true; }
        public void UnPause() { mPaused = false; }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) Debug.Log("Audio: " + gameObject.name + " plays " + oneShot.name);
        }
    }

    public class Camera : Behaviour
    {
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public float orthographicSize { get; set; } = 5f;
    }

    /// <summary>An animation clip: a length in seconds and no curves.</summary>
    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public float speed = 1f;
        public float normalizedTime;
        public float length { get { return clip.length; } }
    }

    /// <summary>Plays its clips by name: the playing one advances by its speed each frame until it
    /// reaches an end; nothing moves.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();
        AnimationState mPlaying;

        public void AddClip(AnimationClip clip, string newName) { mStates[newName] = new AnimationState { clip = clip }; }
        public AnimationState this[string name] { get { return mStates.TryGetValue(name, out AnimationState state) ? state : null; } }
        public bool isPlaying { get { return mPlaying != null; } }
        public bool Play(string name) { mPlaying = this[name]; return mPlaying != null; }
        public void Stop() { mPlaying = null; }

        void Update()
        {
            if (mPlaying == null) return;
            mPlaying.normalizedTime += mPlaying.speed * Time.deltaTime / mPlaying.length;
            if (mPlaying.normalizedTime >= 1f || mPlaying.normalizedTime <= 0f) mPlaying = null;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>No collision geometry: a ray hits a collider that lies on it within the distance.</summary>
        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            Vector3 to = transform.position - ray.origin;
            float along = to.x * ray.direction.x + to.y * ray.direction.y + to.z * ray.direction.z;
            hit = new RaycastHit { collider = this, distance = along, point = ray.GetPoint(along) };
            return along >= 0 && along <= maxDistance && (hit.point - transform.position).magnitude <= 0.5f;
        }
    }

    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; private set; }
        public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
    }

    public class Rigidbody : Component
    {
        Vector3 mForce;
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        /// <summary>A kinematic body is moved by its scripts only.</summary>
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        /// <summary>Each second the velocity loses this share of itself.</summary>
        public float drag { get; set; }

        public void AddForce(Vector3 force) { mForce = mForce + force; }

        internal void Step(float dt)
        {
            if (isKinematic) return;
            velocity = (velocity + (mForce / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt) * Mathf.Clamp01(1f - drag * dt);
            mForce = Vector3.zero;
            transform.position = transform.position + velocity * dt;
        }
    }

    /// <summary>An http download from the given url, finished before the constructor returns; a coroutine waits for it.</summary>
    public class WWW
    {
        static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> mTask;

        public WWW(string url)
        {
            this.url = url;
            mTask = sClient.GetByteArrayAsync(url);
            // The fetch finishes here, so frames, which take no real time, find it done.
            try { mTask.Wait(); } catch (AggregateException) { }
        }

        public string url { get; private set; }
        public bool isDone { get { return mTask.IsCompleted; } }
        public byte[] bytes { get { return mTask.IsCompletedSuccessfully ? mTask.Result : new byte[0]; } }
        /// <summary>Why the download failed; null when it succeeded.</summary>
        public string error { get { return !isDone || mTask.IsCompletedSuccessfully ? null : mTask.Exception.GetBaseException().Message; } }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                t.name = System.IO.Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath);
                return t;
            }
        }
    }

}
