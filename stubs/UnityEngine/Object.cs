// Stand-in for the Unity engine (UnityEngine): objects, components and their messages.
// Written from the scripts' calls; the host drives it through Engine (Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        public static implicit operator bool(Object o) { return o is not null && !o.destroyed; }

        public static void Destroy(Object o) { if (o is not null) Engine.pendingDestroys.Add(o); }

        public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return go.Clone(null);
            if (original is Component c) return c.gameObject.Clone(null).GetComponent(c.GetType());
            // Any other Object comes back as the same instance, where Unity returns a new copy.
            return original;
        }

        public override string ToString() { return name; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
        public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObject.SendMessage(method, value, options);
        }
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;
        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (gameObject != null && gameObject.activeInHierarchy && awoken)
                    Message(value ? "OnEnable" : "OnDisable");
            }
        }
        internal bool awoken, started;

        internal bool Message(string method, params object[] args)
        {
            MethodInfo m = Engine.FindMessage(GetType(), method, args.Length);
            if (m == null) return false;
            object result = m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
            if (result is IEnumerator routine && this is MonoBehaviour mb) mb.StartCoroutine(routine);
            return true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.PendingInvoke { target = this, method = methodName, due = Time.time + time });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
        }

        public void StopAllCoroutines()
        {
            Engine.coroutines.RemoveAll(c => c.owner == this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool mActiveSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public bool activeSelf { get { return mActiveSelf; } }
        public bool activeInHierarchy
        {
            get { return mActiveSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            bool wasActive = activeInHierarchy;
            mActiveSelf = value;
            if (wasActive != activeInHierarchy) Engine.Broadcast(this, value ? "OnEnable" : "OnDisable", true);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            // Awake and OnEnable follow at once, even on an inactive object. Unity defers Awake
            // until the object becomes active.
            if (c is Behaviour b && Engine.awakeOnAdd) Engine.Wake(b);
            return c;
        }

        public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public T GetComponentInChildren<T>() where T : class
        {
            // Inactive children are searched too. Unity skips them unless asked to include
            // inactive objects.
            return Engine.Tree(this).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            // This also includes components on inactive children, which Unity leaves out by
            // default.
            return Engine.Tree(this).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Behaviour b in components.OfType<Behaviour>().ToList())
                received |= value == null ? b.Message(method) || b.Message(method, new object[] { null }) : b.Message(method, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver on " + name);
        }

        /// <summary>An active object by its name, or by its path from a root object ("Table/Pocket1").</summary>
        public static GameObject Find(string name)
        {
            int slash = name.IndexOf('/');
            if (slash < 0) return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
            GameObject root = Engine.objects.FirstOrDefault(o => o.name == name.Substring(0, slash) && o.transform.parent == null && o.activeInHierarchy);
            Transform found = root == null ? null : root.transform.Find(name.Substring(slash + 1));
            return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
        }

        internal GameObject Clone(Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(this, parent, map);
            foreach (var pair in map)
            {
                if (!(pair.Value is Component c) || c is Transform) continue;
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
            }
            foreach (Behaviour b in Engine.Tree(copy).SelectMany(o => o.components.OfType<Behaviour>()).ToList())
                Engine.Wake(b);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            bool wake = Engine.awakeOnAdd;
            Engine.awakeOnAdd = false;
            // The copy keeps the source's name. Unity appends "(Clone)" to the name of the object
            // it instantiates.
            GameObject copy = new GameObject(source.name);
            copy.mActiveSelf = source.mActiveSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyFrom(source.transform);
            copy.transform.parent = parent;
            foreach (Component c in source.components.Skip(1))
            {
                // MemberwiseClone copies every field, private and non-serialized ones included.
                // Unity's Instantiate copies only serialized fields. References held inside lists
                // or arrays are not remapped to the copies here, as Unity would remap them.
                Component cc = (Component)Engine.Copy(c);
                cc.gameObject = copy;
                if (cc is Behaviour b) { b.awoken = false; b.started = false; }
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children.ToList())
                CloneTree(child.gameObject, copy.transform, map);
            Engine.awakeOnAdd = wake;
            return copy;
        }
    }

    public class Transform : Component
    {
        Transform mParent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return mParent; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (mParent != null) mParent.children.Remove(this);
                mParent = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            // The parent's localScale is ignored when placing a child. In Unity a parent scaled by
            // 2 doubles its child's offset.
            get { return mParent == null ? localPosition : mParent.position + mParent.rotation * localPosition; }
            set { localPosition = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * (value - mParent.position); }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
            set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public int childCount { get { return children.Count; } }

        /// <summary>A child by its name, or a descendant by its path ("Balls/Ball1").</summary>
        public Transform Find(string childName)
        {
            Transform at = this;
            foreach (string part in childName.Split('/'))
                if ((at = at.children.FirstOrDefault(c => c.gameObject.name == part)) == null) return null;
            return at;
        }

        internal void CopyFrom(Transform other)
        {
            localPosition = other.localPosition;
            localRotation = other.localRotation;
            localScale = other.localScale;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
