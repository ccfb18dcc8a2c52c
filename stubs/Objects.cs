// Stand-in for the Unity engine: objects, components, the transform tree, behaviours and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.All)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

    /// <summary>A destroyed object equals null and is false, like the engine's.</summary>
    public class Object
    {
        internal bool destroyed;
        string objName = "";
        public virtual string name { get => objName; set => objName = value; }

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) && Dead(b) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object other ? this == other : o is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Clone(original, null, null, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Cloner.Clone(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Cloner.Clone(original, position, rotation, parent);

        public static void Destroy(Object obj) => Destroy(obj, 0);
        /// <summary>Takes effect at the end of the frame in which the delay runs out.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (!Dead(obj)) EngineHost.destroys.Add((obj, Time.time + t));
        }
        public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of whatever object it is given; Unity keeps only root objects this
            // way and warns when the target is not a root.
            if (go != null) go.transform.root.gameObject.keep = true;
        }
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (GameObject go in EngineHost.objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) list.Add(g);
                foreach (Component c in go.components) if (c is T t) list.Add(t);
            }
            return list.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, asset, keep;
        public string tag = "Untagged";
        public int layer;
        public bool isStatic;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (inScene) EngineHost.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !asset && !destroyed &&
            (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Runs Awake and OnEnable on what comes alive, OnDisable on what goes to sleep.</summary>
        public void SetActive(bool value)
        {
            if (value == active) return;
            var before = transform.Subtree().Where(t => t.gameObject.activeInHierarchy).ToList();
            active = value;
            if (value) EngineHost.Wake(this);
            else foreach (Transform t in before) EngineHost.Sleep(t.gameObject);
        }

        public bool CompareTag(string t) => tag == t;
        /// <summary>
        /// A tag that is not defined gives null here, since tags are plain strings in this stub;
        /// Unity throws for a tag missing from its tag list.
        /// </summary>
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            EngineHost.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Cloner.Fill(c);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && c is Behaviour b) EngineHost.Wake(b);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.Subtree().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        /// <summary>
        /// Walks up from this object without checking whether each object is active; Unity's
        /// version by default returns only components on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T found && found != null) return found;
            return default;
        }

        public void SendMessage(string method) => SendMessage(method, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, object value) => SendMessage(method, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
        /// <summary>Calls the method of that name on every script of this object.</summary>
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            if (!Messages.Deliver(new[] { this }, method, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }
        public void BroadcastMessage(string method) => BroadcastMessage(method, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string method, object value) => BroadcastMessage(method, value, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string method, SendMessageOptions options) => BroadcastMessage(method, null, options);
        /// <summary>Calls the method of that name on every script of this object and its active children.</summary>
        public void BroadcastMessage(string method, object value, SendMessageOptions options)
        {
            var targets = transform.Subtree().Select(t => t.gameObject).Where(g => g.activeInHierarchy || g == this).ToArray();
            if (!Messages.Deliver(targets, method, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + method + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string method) => gameObject.SendMessage(method);
        public void SendMessage(string method, object value) => gameObject.SendMessage(method, value);
        public void SendMessage(string method, SendMessageOptions options) => gameObject.SendMessage(method, options);
        public void SendMessage(string method, object value, SendMessageOptions options) => gameObject.SendMessage(method, value, options);
        public void BroadcastMessage(string method, SendMessageOptions options) => gameObject.BroadcastMessage(method, options);
        public void BroadcastMessage(string method, object value, SendMessageOptions options) =>
            gameObject.BroadcastMessage(method, value, options);
    }

    /// <summary>Position and rotation in a parent/child tree; scale is always one.</summary>
    public class Transform : Component, IEnumerable
    {
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get => parentT; set => SetParent(value); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
        }
        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition;
            set => localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 point)
        {
            if ((point - position).sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(point - position);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 TransformPoint(Vector3 p) => position + rotation * p;
        public Vector3 InverseTransformPoint(Vector3 p) => Quaternion.Inverse(rotation) * (p - position);
        internal IEnumerable<Transform> Subtree()
        {
            yield return this;
            foreach (Transform c in children.ToList())
                foreach (Transform t in c.Subtree()) yield return t;
        }
    }

    public class Behaviour : Component
    {
        bool on = true;
        internal bool awoken, started;
        /// <summary>Setting it calls OnEnable or OnDisable while the object is active.</summary>
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (!awoken || gameObject == null || !gameObject.activeInHierarchy) return;
                Messages.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
        internal void enabledRaw(bool value) => on = value;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value);
            if (m == null) { Debug.LogError("Coroutine " + methodName + " not found"); return null; }
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
        }
        public void Invoke(string methodName, float time) => EngineHost.invokes.Add(new EngineHost.Invoked(this, methodName, Time.time + time, -1));
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineHost.invokes.Add(new EngineHost.Invoked(this, methodName, Time.time + time, repeatRate));
        public void CancelInvoke() => EngineHost.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => EngineHost.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
    }

    /// <summary>Calls methods by name through reflection, public or not.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
        static MethodInfo[] All(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1));
            return cache[(type, name)] = list.ToArray();
        }
        static bool Fits(MethodInfo m, object value)
        {
            var ps = m.GetParameters();
            if (ps.Length == 0) return true;
            return value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value);
        }
        public static MethodInfo Find(Type type, string name, object value) =>
            All(type, name).FirstOrDefault(m => m.GetParameters().Length == 1 && Fits(m, value)) ?? All(type, name).FirstOrDefault(m => m.GetParameters().Length == 0);

        /// <summary>Calls the method when the behaviour has it; an IEnumerator result runs as a coroutine.</summary>
        public static bool Call(MonoBehaviour b, string name, object value = null, bool withValue = false)
        {
            MethodInfo m = withValue ? Find(b.GetType(), name, value) : All(b.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) return false;
            object r;
            try { r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (r is IEnumerator routine) b.StartCoroutine(routine);
            return true;
        }
        public static bool Call(Behaviour b, string name) => b is MonoBehaviour mb && Call(mb, name);

        public static bool Deliver(GameObject[] targets, string name, object value)
        {
            bool any = false;
            foreach (GameObject go in targets)
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                    if (!b.destroyed) any |= Call(b, name, value, true);
            return any;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
        /// <summary>
        /// Draws nothing; Unity draws the line in the Scene view for the given duration.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
        /// <summary>
        /// Scripts cannot set this here because the setter is internal; in Unity
        /// Time.fixedDeltaTime can be set by scripts.
        /// </summary>
        public static float fixedDeltaTime { get; internal set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        /// <summary>No browser here: the URL is printed and kept.</summary>
        public static readonly List<string> openedURLs = new List<string>();
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); openedURLs.Add(url); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        /// <summary>Host side: a GameObject becomes a prefab outside the scene.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) EngineHost.MakePrefab(go);
            registered[path] = asset;
        }
        public static Object Load(string path) => registered.TryGetValue(path, out var o) ? o : null;
        internal static void Clear() => registered.Clear();
    }
}
