// Stand-in for the Unity engine's player loop: the scene table and loading, Awake/Start/Update,
// FixedUpdate with a plain physics step, coroutines, Invoke, SendMessage, Instantiate and
// end-of-frame Destroy. The host (example/) registers scenes and calls Frame at a fixed step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool done;
        internal object wait;
        internal int yieldFrame;
        internal float resumeAt;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Engine
    {
        internal sealed class Invocation
        {
            public readonly MonoBehaviour owner; public readonly string method; public float at; public readonly float repeat;
            public Invocation(MonoBehaviour owner, string method, float at, float repeat) { this.owner = owner; this.method = method; this.at = at; this.repeat = repeat; }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<WWW> downloads = new List<WWW>();
        private static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        private static bool building;
        private static object pendingLevel;

        /// <summary>The fixed step of one frame, in seconds.</summary>
        public const float Step = 0.02f;
        public static int FrameCount { get; private set; }
        public static int LoadedLevel { get; private set; } = -1;
        public static string LoadedLevelName => LoadedLevel < 0 ? string.Empty : scenes[LoadedLevel].name;
        public static bool QuitRequested { get; internal set; }
        /// <summary>Every exception a script threw, as Unity's console would show it.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>Adds a scene to the build order; its builder creates the scene's objects.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Destroys every object, kept ones too, and starts the clock again.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) DestroyNow(go);
            objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); downloads.Clear(); Errors.Clear();
            pendingLevel = null; LoadedLevel = -1; FrameCount = 0; Time.time = 0; QuitRequested = false;
            Input.Reset();
            GUI.Reset();
        }

        internal static void Register(GameObject go) => objects.Add(go);

        /// <summary>Makes a prefab: an object outside the scene that only Instantiate copies.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            foreach (var t in go.transform.Hierarchy()) { objects.Remove(t.gameObject); t.gameObject.asset = true; }
            return go;
        }

        internal static void RequestLoad(object level) => pendingLevel = level;

        /// <summary>Loads a scene now: all but the kept objects go, the builder runs, then Awake.</summary>
        public static void LoadScene(object level)
        {
            int index = level is int i ? i : scenes.FindIndex(s => s.name == (string)level);
            if (index < 0 || index >= scenes.Count) { Debug.LogError("Level '" + level + "' couldn't be loaded"); return; }
            foreach (var go in objects.Where(g => !g.keep && g.transform.parent == null).ToList()) DestroyNow(go);
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            LoadedLevel = index;
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            foreach (var go in objects.ToList()) Awaken(go);
        }

        internal static void Awaken(GameObject go)
        {
            if (building || go.asset || !go.activeInHierarchy) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!mb.awoken && !mb.destroyed) { mb.awoken = true; Call(mb, "Awake"); }
        }

        internal static void Activate(GameObject go)
        {
            foreach (var t in go.transform.Hierarchy()) Awaken(t.gameObject);
        }

        private static IEnumerable<MonoBehaviour> Live() => objects.ToList().Where(g => !g.destroyed && g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(m => !m.destroyed && m.awoken && m.enabled);

        /// <summary>Runs one frame: Start, FixedUpdate and physics, Update, Invoke, coroutines, OnGUI, destroys, a level load.</summary>
        public static void Frame()
        {
            FrameCount++;
            // Time moves by exactly one Step each frame, however long the frame really takes,
            // unlike Unity, where Time.time follows real time.
            Time.time += Step;
            foreach (var w in downloads.ToList()) w.Advance();
            downloads.RemoveAll(w => w.isDone);
            foreach (var mb in Live().Where(m => !m.started).ToList()) { mb.started = true; Call(mb, "Start"); }
            // FixedUpdate runs exactly once a frame here, while Unity runs it as many times as its
            // fixed timestep fits into the frame's real time, which can be zero or several.
            foreach (var mb in Live().ToList()) Call(mb, "FixedUpdate");
            Physics.Step();
            Input.MouseEvents();
            // No LateUpdate follows here, unlike Unity, which calls LateUpdate on each enabled
            // script after all the Update calls.
            foreach (var mb in Live().ToList()) if (mb.started) Call(mb, "Update");
            foreach (var inv in invokes.Where(i => i.at <= Time.time + 1e-4f).ToList())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.repeat < 0) invokes.Remove(inv); else inv.at += inv.repeat;
                if (inv.owner.destroyed) continue;
                var m = FindMethod(inv.owner.GetType(), inv.method, null, true);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else Guard(() => m.Invoke(inv.owner, null));
            }
            foreach (var c in coroutines.ToList()) Advance(c);
            coroutines.RemoveAll(c => c.done);
            GUI.BeginFrame();
            // OnGUI runs once a frame here, while Unity calls it once for each GUI event, layout
            // and repaint among them.
            foreach (var mb in Live().ToList()) if (mb.started) GUI.Run(mb, () => Call(mb, "OnGUI"));
            Input.EndFrame();
            foreach (var o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingLevel != null) { var l = pendingLevel; pendingLevel = null; LoadScene(l); }
        }

        /// <summary>Sends OnApplicationPause or OnApplicationQuit to every live script.</summary>
        public static void Broadcast(string method, object value = null)
        {
            foreach (var mb in Live().ToList()) Call(mb, method, value);
        }

        private static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (var t in go.transform.Hierarchy().Reverse().ToList())
                {
                    foreach (var c in t.gameObject.components.ToList()) DestroyNow(c);
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                go.transform.Detach();
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                coroutines.RemoveAll(r => r.owner == c);
                invokes.RemoveAll(i => i.owner == c);
            }
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
                Errors.Add(e.ToString());
                Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }

        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, object value, bool noArgs = false)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var all = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name).ToList();
                var one = all.FirstOrDefault(m => !noArgs && m.GetParameters().Length == 1 && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
                var none = all.FirstOrDefault(m => m.GetParameters().Length == 0);
                if (one != null || none != null) return one ?? none;
            }
            return null;
        }

        /// <summary>Calls a life-cycle method if the script has one; one returning IEnumerator runs as a coroutine.</summary>
        internal static void Call(MonoBehaviour mb, string name, object value = null)
        {
            var key = (mb.GetType(), name);
            if (!methods.TryGetValue(key, out var m)) methods[key] = m = FindMethod(mb.GetType(), name, value);
            if (m != null) Invoke(mb, m, name, value);
        }

        /// <summary>Calls a script's method with the value if it takes one; a returned IEnumerator runs as a coroutine.</summary>
        private static void Invoke(MonoBehaviour mb, MethodInfo m, string name, object value) => Guard(() =>
        {
            var result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
            // Any called method that returns an IEnumerator starts as a coroutine here, Update
            // included, while Unity reports an error for an Update written as a coroutine.
            if (result is IEnumerator e) StartCoroutine(mb, e, name);
        });

        internal static void Message(GameObject[] targets, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var go in targets)
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    var m = FindMethod(mb.GetType(), name, value);
                    if (m == null) continue;
                    received = true;
                    Invoke(mb, m, name, value);
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            Run(c);
            return c;
        }

        private static void Advance(Coroutine c)
        {
            if (c.done) return;
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            bool ready = c.wait switch
            {
                WaitForSeconds _ => Time.time >= c.resumeAt - 1e-4f,
                Coroutine child => child.done,
                WWW w => w.isDone,
                _ => FrameCount > c.yieldFrame,
            };
            if (ready) Run(c);
        }

        private static void Run(Coroutine c)
        {
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more) { c.done = true; return; }
            c.wait = c.routine.Current;
            c.yieldFrame = FrameCount;
            if (c.wait is WaitForSeconds s) c.resumeAt = Time.time + s.seconds;
            if (c.wait is IEnumerator nested) c.wait = StartCoroutine(c.owner, nested, null);
        }

        /// <summary>A deep copy of the hierarchy; fields that point inside it point at the copies.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            var copy = CopyTree(source.transform, null, map);
            copy.name = source.name + "(Clone)";
            // Every instance field is copied here, private and unserialized ones too, and
            // references into the hierarchy are pointed at the copies, while Unity's Instantiate
            // copies only the fields it serializes and leaves the others at their defaults.
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                foreach (var f in AllFields(pair.Key.GetType()))
                {
                    var v = f.GetValue(pair.Key);
                    f.SetValue(pair.Value, v != null && map.TryGetValue(v, out var mapped) ? mapped : v);
                }
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (var t in copy.transform.Hierarchy()) Awaken(t.gameObject);
            return original is GameObject ? copy : (Object)map[original];
        }

        private static GameObject CopyTree(Transform t, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(t.gameObject.name) { layer = t.gameObject.layer };
            go.SetActive(t.gameObject.activeSelf);
            map[t.gameObject] = go;
            map[t] = go.transform;
            if (parent != null) go.transform.parent = parent;
            go.transform.localPosition = t.localPosition;
            go.transform.localRotation = t.localRotation;
            go.transform.localScale = t.localScale;
            foreach (var c in t.gameObject.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in t) CopyTree(child, go.transform, map);
            return go;
        }

        private static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.Name != "<gameObject>k__BackingField" && f.Name != "awoken" && f.Name != "started") yield return f;
        }
    }
}
