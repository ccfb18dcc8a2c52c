// Stand-in for the Unity engine: the player loop, coroutines, Instantiate's copy, scene loading
// and WWW. EngineHost holds the host-side calls that the example and the tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        internal static readonly List<Invoked> invokes = new List<Invoked>();
        static readonly List<Behaviour> toStart = new List<Behaviour>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int pendingScene = -1;
        public static int loadedScene { get; private set; } = -1;

        internal class Invoked
        {
            public MonoBehaviour owner; public string method; public float at, rate;
            public Invoked(MonoBehaviour o, string m, float at, float rate) { owner = o; method = m; this.at = at; this.rate = rate; }
        }

        /// <summary>Empties the world and the clock, so each run or test starts from nothing.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); destroys.Clear(); invokes.Clear(); toStart.Clear(); scenes.Clear();
            Coroutines.running.Clear(); Resources.Clear(); Application.openedURLs.Clear();
            Physics.ignored.Clear(); Physics.gravity = new Vector3(0, -9.81f, 0);
            Input.Clear(); ETCInput.Clear(); DG.Tweening.DOTween.active.Clear();
            pendingScene = -1; loadedScene = -1;
            Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0;
        }

        /// <summary>The build order: scene index i is the i-th one added.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));
        internal static void RequestScene(int index) => pendingScene = index;
        internal static void RequestScene(string name) => pendingScene = scenes.FindIndex(s => s.name == name);

        /// <summary>Loads a scene now: what DontDestroyOnLoad kept stays, the rest goes.</summary>
        public static void LoadScene(int index)
        {
            pendingScene = -1;
            if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene " + index + " is not in the build"); return; }
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(go);
            loadedScene = index;
            scenes[index].build();
            foreach (GameObject go in objects.ToList())
                if (go.activeInHierarchy)
                    foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                        if (b.awoken) Messages.Call(b, "OnLevelWasLoaded", index, true);
        }

        /// <summary>One frame: Start, FixedUpdate, physics, Update, Invoke, coroutines, LateUpdate, end of frame, destroys.</summary>
        public static void Step(float dt = 0.02f)
        {
            Time.frameCount++;
            Time.time += dt;
            Time.deltaTime = Time.smoothDeltaTime = Time.fixedDeltaTime = dt;
            if (pendingScene >= 0) LoadScene(pendingScene);
            RunStarts();
            // FixedUpdate runs exactly once per Step, with fixedDeltaTime set to that frame's dt;
            // Unity keeps fixedDeltaTime as a fixed setting and may run FixedUpdate zero or
            // several times in one frame.
            Each("FixedUpdate");
            Physics.Step(dt);
            DG.Tweening.DOTween.Tick(dt);
            Each("Update");
            foreach (Invoked i in invokes.ToList())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.at > Time.time + 1e-5f || !invokes.Contains(i)) continue;
                if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
                if (!Messages.Call(i.owner, i.method)) Debug.LogError("Invoke: no method " + i.method);
            }
            Coroutines.Run(false);
            Each("LateUpdate");
            Coroutines.Run(true);
            foreach (var d in destroys.ToList())
                if (d.at <= Time.time + 1e-5f) { destroys.Remove(d); DestroyNow(d.obj); }
        }

        /// <summary>Steps the loop for that much game time.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Step(dt);
        }

        static void RunStarts()
        {
            for (int guard = 0; guard < 10 && toStart.Count > 0; guard++)
                foreach (Behaviour b in toStart.ToList())
                {
                    if (b.destroyed) { toStart.Remove(b); continue; }
                    if (!b.enabled || !b.gameObject.activeInHierarchy) continue;
                    toStart.Remove(b);
                    b.started = true;
                    Messages.Call(b, "Start");
                }
        }

        static void Each(string method)
        {
            foreach (GameObject go in objects.ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                    if (b.enabled && b.started && !b.destroyed && go.activeInHierarchy) Messages.Call(b, method);
            }
        }

        internal static void Wake(GameObject root)
        {
            foreach (Transform t in root.transform.Subtree().ToList())
                if (t.gameObject.activeInHierarchy)
                    foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToList()) Wake(b);
        }

        internal static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                toStart.Add(b);
                Messages.Call(b, "Awake");
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Messages.Call(b, "OnEnable");
        }

        internal static void Sleep(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
                if (b.enabled && b.awoken) Messages.Call(b, "OnDisable");
            Coroutines.running.RemoveAll(c => c.owner.gameObject == go);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform t in go.transform.Subtree().ToList()) if (t.gameObject.activeInHierarchy) Sleep(t.gameObject);
                foreach (Transform t in go.transform.Subtree().ToList())
                {
                    foreach (Component c in t.gameObject.components.ToList())
                    {
                        if (c is Behaviour b && b.awoken) Messages.Call(b, "OnDestroy");
                        c.destroyed = true;
                    }
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.awoken)
                {
                    if (b.enabled && c.gameObject.activeInHierarchy) Messages.Call(b, "OnDisable");
                    Messages.Call(b, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        /// <summary>Host side: takes a built object out of the scene, as an asset that Instantiate copies.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (Transform t in go.transform.Subtree()) { t.gameObject.asset = true; objects.Remove(t.gameObject); }
            go.active = true;
            return go;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            Advance(c);
            if (!c.done) running.Add(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.frame = Time.frameCount;
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                if (!top.MoveNext()) { c.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = top.Current;
                if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
                return;
            }
            c.done = true;
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            switch (c.wait)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time + 1e-5f >= c.until;
                case Coroutine inner: return !endOfFrame && inner.done;
                case WWW www: return !endOfFrame && www.isDone;
                default: return !endOfFrame && Time.frameCount > c.frame;
            }
        }

        public static void Run(bool endOfFrame)
        {
            foreach (Coroutine c in running.ToList())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { running.Remove(c); c.done = true; continue; }
                if (!running.Contains(c) || !Ready(c, endOfFrame)) continue;
                Advance(c);
                if (c.done) running.Remove(c);
            }
        }
    }

    /// <summary>Instantiate's copy: the whole hierarchy with its components; references into the
    /// copied hierarchy point at the copies, arrays, lists and serializable classes are copied.</summary>
    internal static class Cloner
    {
        public static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(src, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            copy.name = src.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, position.HasValue);
            else { copy.transform.localPosition = src.transform.position; copy.transform.localRotation = src.transform.rotation; }
            if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            if (copy.activeInHierarchy) EngineHost.Wake(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer };
            go.active = src.active;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
                if (c is Behaviour b) ((Behaviour)nc).enabledRaw(b.enabled);
            }
            foreach (Transform child in src.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            // Besides public and [SerializeField] fields, this also yields readonly fields and
            // private fields of [Serializable] classes, which Unity's serializer skips, so
            // Instantiate copies them here while in Unity the copy keeps what its constructor set.
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute))))
                        yield return f;
        }

        /// <summary>Serialized fields are never null, as after the engine's own set-up: empty arrays,
        /// lists and strings, new serializable classes.</summary>
        internal static void Fill(object target, int depth = 0)
        {
            if (depth > 4) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (f.GetValue(target) != null || f.DeclaringType.Assembly == typeof(Object).Assembly) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute)) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    object n = Activator.CreateInstance(t);
                    f.SetValue(target, n);
                    Fill(n, depth + 1);
                }
            }
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) nl.Add(Copy(e, map));
                    return nl;
            }
            Type type = v.GetType();
            // An instance of a class without [Serializable] ends up shared by original and copy
            // here; in Unity such a field is not serialized, so the copy keeps what its own
            // constructor or initializer set.
            if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute)) || v is Delegate) return v;
            object n = RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, n, map);
            return n;
        }
    }

    public class WWW
    {
        readonly Task<byte[]> task;
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        /// <summary>Really downloads: file:// from disk, anything else over HTTP.</summary>
        public WWW(string url)
        {
            if (url.StartsWith("file://"))
            {
                try { task = Task.FromResult(System.IO.File.ReadAllBytes(new Uri(url).LocalPath)); }
                catch (Exception e) { task = Task.FromException<byte[]>(e); }
            }
            else task = Get(url);
        }
        static async Task<byte[]> Get(string url)
        {
            using (HttpResponseMessage r = await http.GetAsync(url))
            {
                if (!r.IsSuccessStatusCode) throw new Exception((int)r.StatusCode + " " + r.ReasonPhrase);
                return await r.Content.ReadAsByteArrayAsync();
            }
        }
        public bool isDone => task.IsCompleted;
        public string error => !task.IsCompleted ? null : task.IsFaulted ? task.Exception.GetBaseException().Message : null;
        public byte[] bytes => task.IsCompletedSuccessfully ? task.Result : new byte[0];
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the start of the next frame, as the engine does.</summary>
        public static void LoadScene(int sceneBuildIndex) => EngineHost.RequestScene(sceneBuildIndex);
        /// <summary>
        /// An unknown name requests index -1, which Step takes as no request, so nothing loads and
        /// nothing is logged; Unity logs an error for a scene that is not in the build.
        /// </summary>
        public static void LoadScene(string sceneName) => EngineHost.RequestScene(sceneName);
    }
}
