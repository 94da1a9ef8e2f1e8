// Stand-in for the Unity engine (UnityEngine): the frame loop that the host drives.
// One frame: Start for new behaviours, FixedUpdate and the plain physics step, Update, due Invokes
// and coroutines, then the pending Destroys; Time advances by 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class PendingInvoke { public MonoBehaviour target; public string method; public float due; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool awakeOnAdd = true;

        /// <summary>Builds the named scene when Application.LoadLevel asks for it (set by the host).</summary>
        public static Action<string> SceneBuilder;

        /// <summary>Destroys every object and resets time: a fresh, empty scene.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.ToList()) DestroyNow(o);
            objects.Clear();
            pendingDestroys.Clear();
            invokes.Clear();
            coroutines.Clear();
            Time.time = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Application.loadedLevelName = "";
        }

        /// <summary>
        /// Builds objects as a scene file loads them: their fields are set before any Awake runs;
        /// then each behaviour gets Awake and OnEnable.
        /// </summary>
        public static void Load(Action build)
        {
            awakeOnAdd = false;
            try { build(); }
            finally { awakeOnAdd = true; }
            foreach (Behaviour b in objects.SelectMany(o => o.components.OfType<Behaviour>()).ToList())
                if (!b.destroyed) Wake(b);
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) RunFrame();
        }

        public static void RunFrame()
        {
            // Start runs for each enabled, awoken behaviour before the frame's FixedUpdate, and
            // the loop repeats so that behaviours created by another Start also start in this
            // frame.
            for (List<Behaviour> fresh; (fresh = Live().Where(b => !b.started).ToList()).Count > 0;)
                foreach (Behaviour b in fresh)
                    if (!b.destroyed && !b.started) { b.started = true; b.Message("Start"); }
            // FixedUpdate runs exactly once per frame, even when timeScale is 0. In Unity it runs
            // as many times as fixed steps fit into the frame's time, and not at all while
            // timeScale is 0.
            foreach (Behaviour b in Live().ToList()) if (!b.destroyed) b.Message("FixedUpdate");
            foreach (Rigidbody body in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
                body.Step(Time.fixedDeltaTime);
            foreach (Behaviour b in Live().ToList()) if (!b.destroyed) b.Message("Update");
            foreach (PendingInvoke i in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (!i.target.destroyed) i.target.Message(i.method);
            }
            foreach (Coroutine c in coroutines.ToList()) Step(c);
            foreach (Behaviour b in Live().ToList()) if (!b.destroyed) b.Message("LateUpdate");
            foreach (Object o in pendingDestroys.ToList()) DestroyNow(o);
            pendingDestroys.Clear();
            // Each frame lasts fixedDeltaTime times timeScale, so time moves by a fixed step. In
            // Unity, deltaTime follows the real length of the frame.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
        }

        /// <summary>Sends a message, as the engine would, to every behaviour of the object. The host's
        /// words become the parameters' types: an object by its name, an enum member, a whole number.</summary>
        public static void Send(GameObject target, string method, params object[] args)
        {
            foreach (Behaviour b in target.components.OfType<Behaviour>().ToList())
            {
                MethodInfo m = FindMessage(b.GetType(), method, args.Length);
                if (m == null || !b.enabled || b.destroyed) continue;
                ParameterInfo[] parameters = m.GetParameters();
                b.Message(method, args.Select((a, i) => i < parameters.Length ? Convert(a, parameters[i].ParameterType) : a).ToArray());
            }
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type == typeof(GameObject)) return GameObject.Find(value.ToString());
            if (type.IsEnum) return Enum.Parse(type, value.ToString());
            return System.Convert.ChangeType(value, type);
        }

        static IEnumerable<Behaviour> Live()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Behaviour>())
                .Where(b => b.enabled && b.awoken && !b.destroyed);
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
                foreach (GameObject o in Tree(child.gameObject)) yield return o;
        }

        internal static void Wake(Behaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            b.Message("Awake");
            if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) b.Message("OnEnable");
        }

        internal static void Broadcast(GameObject root, string method, bool onlyAwoken)
        {
            foreach (Behaviour b in Tree(root).SelectMany(o => o.components.OfType<Behaviour>()).ToList())
                if (b.enabled && (b.awoken || !onlyAwoken)) b.Message(method);
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (GameObject child in Tree(go).Reverse().ToList())
                {
                    foreach (Behaviour b in child.components.OfType<Behaviour>().ToList())
                    {
                        if (b.enabled && b.awoken && child.activeInHierarchy) b.Message("OnDisable");
                        if (b.awoken) b.Message("OnDestroy");
                    }
                    foreach (Component c in child.components) c.destroyed = true;
                    child.destroyed = true;
                    objects.Remove(child);
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                if (c is Behaviour b && b.awoken)
                {
                    if (b.enabled && c.gameObject.activeInHierarchy) b.Message("OnDisable");
                    b.Message("OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
            invokes.RemoveAll(i => i.target.destroyed);
            coroutines.RemoveAll(r => r.owner.destroyed);
        }

        /// <summary>Advances a coroutine to its next yield, unless what it waits for is not done.</summary>
        internal static void Step(Coroutine c)
        {
            if (c.owner.destroyed || c.done) { coroutines.Remove(c); return; }
            IEnumerator top = c.stack.Peek();
            if (top.Current is Coroutine nested && !nested.done) return;
            if (top.Current is WWW www && !www.isDone) return;
            while (true)
            {
                top = c.stack.Peek();
                if (!top.MoveNext())
                {
                    c.stack.Pop();
                    if (c.stack.Count > 0) continue;
                    c.done = true;
                    coroutines.Remove(c);
                    return;
                }
                object current = top.Current;
                if (current is IEnumerator inner) { c.stack.Push(inner); continue; }
                // Any other yielded value resumes the coroutine on the next frame, whatever it is.
                // Unity, for example, holds a WaitForSeconds for its time.
                return;
            }
        }

        internal static MethodInfo FindMessage(Type type, string method, int argCount)
        {
            for (Type t = type; t != null && t != typeof(Behaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= argCount && !x.IsGenericMethod);
                if (m != null) return m;
            }
            return null;
        }

        internal static object Copy(object o)
        {
            return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
        }
    }
}
