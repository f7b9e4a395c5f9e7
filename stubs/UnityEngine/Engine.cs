// Stand-in for Unity's player loop: Host (the start program's and the tests' handle on the engine), Time,
// lifecycle callbacks, Invoke, coroutines and yield types, SceneManager and AsyncOperation; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string[] layers = new string[0];

        public static float FrameTime { get; set; } = 1f / 60f;
        public static string ActiveScene { get; internal set; } = "";
        public static string PrefsFile { get => PlayerPrefs.file; set { PlayerPrefs.file = value; PlayerPrefs.loaded = false; } }

        public static event Action<string> Log;          // every line Debug/exceptions write
        public static event Action<float> PhysicsStep;   // raised after each fixed step's physics
        public static event Action Resetting;            // Reset: other stand-ins drop their static state

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterLayers(params string[] names) => layers = (string[])names.Clone();
        public static int LayerIndex(string name) => Array.IndexOf(layers, name);

        // Every live scene GameObject (active or not) in creation order.
        public static IEnumerable<GameObject> Objects => Engine.LiveObjects().ToArray();

        public static void Frame() => Engine.Frame(FrameTime);
        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < n; i++) Frame();
        }
        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }
        public static void Pause(bool paused) => Engine.Broadcast("OnApplicationPause", paused);   // the app goes to or comes back from the background

        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            Random.InitState(Random.DefaultSeed);
            PlayerPrefs.loaded = false;
            PlayerPrefs.Load();
            ActiveScene = "";
            Application.ResetState();
            Screen.width = 1334; Screen.height = 750;
            Resetting?.Invoke();
        }

        internal static void Write(string line, bool error)
        {
            (error ? Console.Error : Console.Out).WriteLine(line);
            Log?.Invoke(line);
        }
        internal static void RaisePhysicsStep(float dt) => PhysicsStep?.Invoke(dt);
    }

    public static class Time
    {
        internal static double timeD, unscaledTimeD, fixedTimeD;
        internal static bool inFixed;
        static float scaledDelta, unscaledDelta, scale = 1f;

        public static float deltaTime => inFixed ? fixedDeltaTime : scaledDelta;
        public static float unscaledDeltaTime => unscaledDelta;
        public static float time => (float)(inFixed ? fixedTimeD : timeD);
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        public static int frameCount { get; private set; }

        /// <summary>
        /// dt is taken whole. Unity caps Time.deltaTime at Time.maximumDeltaTime, but this stub has
        /// no such cap, so a long frame advances time by its full length.
        /// </summary>
        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDelta = dt; scaledDelta = dt * scale;
            timeD += scaledDelta; unscaledTimeD += dt;
        }
        internal static void Reset()
        {
            timeD = unscaledTimeD = fixedTimeD = 0; scaledDelta = unscaledDelta = 0; scale = 1f;
            fixedDeltaTime = 0.02f; frameCount = 0; inFixed = false;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Scaled, Realtime, EndOfFrame, Async, Nested }
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal Wait wait;
        internal int frame;      // frame of the last step
        internal double due;
        internal object on;      // AsyncOperation or Coroutine waited on
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
    }

    // The engine's world and player loop. Other stand-ins may use Call/CallMessage/LogException.
    internal static class Engine
    {
        sealed class Invocation { public MonoBehaviour target; public string method; public double due; }
        sealed class SceneLoad { public string name; public AsyncOperation op; public int frame; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> comps = new List<Component>();
        static readonly List<Component> startQueue = new List<Component>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<(Object obj, double due)> delayedDestroys = new List<(Object, double)>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<SceneLoad> sceneLoads = new List<SceneLoad>();
        static int building;
        static bool inFrame;

        // ---- registry ----
        internal static void Register(GameObject go) => objects.Add(go);
        internal static void Added(Component c)
        {
            comps.Add(c);
            try { c.OnAdded(); } catch (Exception e) { LogException(e); }
        }
        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(g => !g.IsDestroyed);

        static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject>();
            void Walk(Transform t) { list.Add(t.gameObject); foreach (Transform c in t.children.ToArray()) Walk(c); }
            Walk(go.transform);
            return list;
        }

        // ---- lifecycle ----
        // Brings c's callbacks in line with its state: Awake once when first active, OnEnable/OnDisable on changes.
        internal static void Refresh(Component c)
        {
            if (c.IsDestroyed || building > 0 || c.gameObject is null) return;
            GameObject go = c.gameObject;
            bool active = go.activeInHierarchy;
            if (active && !c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
                if (c.IsDestroyed) return;
                active = go.activeInHierarchy;
            }
            bool want = active && c.awoken && c.EnabledFlag;
            if (want && !c.live)
            {
                c.live = true;
                if (!c.started && !c.startQueued) { c.startQueued = true; startQueue.Add(c); }
                Call(c, "OnEnable");
            }
            else if (!want && c.live)
            {
                c.live = false;
                Call(c, "OnDisable");
            }
            if (!go.activeInHierarchy && c is MonoBehaviour mb) StopCoroutines(mb);
        }

        internal static void RefreshTree(GameObject go)
        {
            if (building > 0) return;
            foreach (GameObject g in Subtree(go))
                foreach (Component c in g.components.ToArray()) Refresh(c);
        }

        internal static void Activate(Object clone)
        {
            GameObject go = clone as GameObject ?? (clone as Component)?.gameObject;
            if (go != null) RefreshTree(go);
        }

        internal static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building > 0) return;
            foreach (GameObject go in objects.ToArray())
                if (!go.IsDestroyed)
                    foreach (Component c in go.components.ToArray()) Refresh(c);
        }

        // ---- reflection calls ----
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Methods of that name on t or its bases (private too), most derived first.
        internal static MethodInfo[] Methods(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type b = t; b != null && b != typeof(Object); b = b.BaseType)
                list.AddRange(b.GetMethods(All).Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1));
            return methods[(t, name)] = list.ToArray();
        }

        // Calls the parameterless (or, with an argument, one-parameter) callback if c has one; logs exceptions.
        internal static object Call(Component c, string name, params object[] args)
        {
            MethodInfo m = Methods(c.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == args.Length);
            return m == null ? null : Invoke(c, m, args);
        }

        // SendMessage on one component: true if it has the method.
        internal static bool CallMessage(Component c, string name, object value)
        {
            MethodInfo[] ms = Methods(c.GetType(), name);
            MethodInfo m = ms.FirstOrDefault(x => x.GetParameters().Length == 1 && value != null && x.GetParameters()[0].ParameterType.IsInstanceOfType(value))
                ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0)
                ?? ms.FirstOrDefault(x => x.GetParameters().Length == 1 && value == null);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? new object[0]
                : new[] { value ?? (m.GetParameters()[0].ParameterType.IsValueType ? Activator.CreateInstance(m.GetParameters()[0].ParameterType) : null) };
            Invoke(c, m, args);
            return true;
        }

        static object Invoke(Component c, MethodInfo m, object[] args)
        {
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            catch (Exception e) { LogException(e); }
            return null;
        }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string line = "Exception: " + e.GetType().Name + ": " + e.Message;
            Host.Write(line, true);
            Console.Error.WriteLine(e.StackTrace);
        }

        // Sends a callback to the components of every active object (disabled ones too), e.g. OnApplicationQuit.
        internal static void Broadcast(string name, params object[] args)
        {
            foreach (Component c in comps.ToArray())
                if (!c.IsDestroyed && c.awoken && c.gameObject.activeInHierarchy) Call(c, name, args);
        }

        static void ForEachLive(string name)
        {
            foreach (Component c in comps.ToArray())
                if (c.live && c.started && !c.doomed && !c.IsDestroyed)
                {
                    MethodInfo m = Methods(c.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
                    if (m != null) Invoke(c, m, new object[0]);
                }
        }

        // ---- the frame ----
        internal static void Frame(float dt)
        {
            if (inFrame) throw new InvalidOperationException("Host.Frame called from inside a frame");
            inFrame = true;
            try
            {
                Time.BeginFrame(dt);
                Input.BeginFrame();
                RunStarts();
                // No fixed steps are skipped here: a long frame runs every fixed step it owes.
                // Unity limits this catch-up through Time.maximumDeltaTime.
                while (Time.fixedTimeD + Time.fixedDeltaTime <= Time.timeD + 1e-7)
                {
                    Time.fixedTimeD += Time.fixedDeltaTime;
                    Time.inFixed = true;
                    try
                    {
                        ForEachLive("FixedUpdate");
                        Physics.Simulate(Time.fixedDeltaTime);
                        Host.RaisePhysicsStep(Time.fixedDeltaTime);
                    }
                    finally { Time.inFixed = false; }
                }
                ForEachLive("Update");
                RunTimers();
                RunCoroutines(false);
                ForEachLive("LateUpdate");
                RunCoroutines(true);
                ProcessDestroys();
                ProcessSceneLoads();
                ProcessDestroys();
                Compact();
            }
            finally { inFrame = false; }
        }

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                Component[] batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (Component c in batch)
                {
                    c.startQueued = false;
                    if (c.IsDestroyed || c.started || !c.live || c.doomed) continue;
                    c.started = true;
                    if (Call(c, "Start") is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
                }
            }
        }

        // ---- Invoke and delayed Destroy (scaled time) ----
        internal static void AddInvoke(MonoBehaviour mb, string method, float delay) =>
            invokes.Add(new Invocation { target = mb, method = method, due = Time.timeD + Math.Max(0f, delay) });
        internal static void CancelInvoke(MonoBehaviour mb, string method) =>
            invokes.RemoveAll(i => ReferenceEquals(i.target, mb) && (method == null || i.method == method));

        static void RunTimers()
        {
            foreach (Invocation i in invokes.Where(i => i.due <= Time.timeD).OrderBy(i => i.due).ToArray())
            {
                if (!invokes.Contains(i)) continue;   // cancelled by an earlier one
                if (i.target.IsDestroyed || i.target.doomed) { invokes.Remove(i); continue; }
                invokes.Remove(i);
                MethodInfo m = Methods(i.target.GetType(), i.method).FirstOrDefault(x => x.GetParameters().Length == 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
                else Invoke(i.target, m, new object[0]);
            }
            foreach (var d in delayedDestroys.Where(d => d.due <= Time.timeD).ToArray())
            {
                delayedDestroys.Remove(d);
                DestroyAtEndOfFrame(d.obj);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (mb.IsDestroyed) return null;
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(mb, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, mb)) co.done = true;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more || co.done) { co.done = true; return; }
            co.frame = Time.frameCount;
            co.on = null;
            switch (co.routine.Current)
            {
                case WaitForSeconds w: co.wait = Coroutine.Wait.Scaled; co.due = Time.timeD + w.seconds; break;
                case WaitForSecondsRealtime r: co.wait = Coroutine.Wait.Realtime; co.due = Time.unscaledTimeD + r.waitTime; break;
                case WaitForEndOfFrame _: co.wait = Coroutine.Wait.EndOfFrame; break;
                case AsyncOperation op: co.wait = Coroutine.Wait.Async; co.on = op; break;
                case Coroutine c: co.wait = Coroutine.Wait.Nested; co.on = c; break;
                case IEnumerator e:
                    Coroutine nested = StartCoroutine(co.owner, e);
                    co.wait = nested == null ? Coroutine.Wait.NextFrame : Coroutine.Wait.Nested; co.on = nested; break;
                default: co.wait = Coroutine.Wait.NextFrame; break;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (co.frame >= Time.frameCount) return false;
            switch (co.wait)
            {
                case Coroutine.Wait.Scaled: return Time.timeD >= co.due;
                case Coroutine.Wait.Realtime: return Time.unscaledTimeD >= co.due;
                case Coroutine.Wait.Async: return ((AsyncOperation)co.on).isDone;
                case Coroutine.Wait.Nested: return ((Coroutine)co.on).done;
                case Coroutine.Wait.EndOfFrame: return false;
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.IsDestroyed || co.owner.doomed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (endOfFrame ? co.wait == Coroutine.Wait.EndOfFrame : Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Destroy ----
        internal static void DestroyLater(Object obj, float delay) => delayedDestroys.Add((obj, Time.timeD + delay));

        // Unity destroys at the end of the frame; outside a frame (builders, tests) it happens at once.
        internal static void DestroyAtEndOfFrame(Object obj)
        {
            if (obj.IsDestroyed) return;
            if (!inFrame) { DestroyNow(obj, true); return; }
            if (obj is GameObject go) foreach (GameObject g in Subtree(go)) { g.doomed = true; foreach (Component c in g.components) c.doomed = true; }
            obj.doomed = true;
            doomed.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (doomed.Count > 0)
            {
                Object[] batch = doomed.ToArray();
                doomed.Clear();
                foreach (Object o in batch) DestroyNow(o, true);
            }
        }

        internal static void DestroyNow(Object obj, bool callbacks)
        {
            if (obj.IsDestroyed || obj.destroying) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            if (obj is GameObject go)
            {
                List<GameObject> tree = Subtree(go);
                foreach (GameObject g in tree) { g.destroying = true; foreach (Component c in g.components) c.destroying = true; }
                if (callbacks)
                {
                    foreach (GameObject g in tree)
                        foreach (Component c in g.components.ToArray())
                            if (c.live && !c.IsDestroyed) { c.live = false; Call(c, "OnDisable"); }
                    foreach (GameObject g in tree)
                        foreach (Component c in g.components.ToArray())
                            if (c.awoken && !c.IsDestroyed) Call(c, "OnDestroy");
                }
                if (go.IsDestroyed) return;
                Transform t = go.transform;
                t.parentRaw?.children.Remove(t);
                t.parentRaw = null;
                foreach (GameObject g in Subtree(go))
                {
                    g.IsDestroyed = true;
                    foreach (Component c in g.components) MarkDestroyed(c);
                }
            }
            else if (obj is Component c)
            {
                c.destroying = true;
                if (callbacks)
                {
                    if (c.live) { c.live = false; Call(c, "OnDisable"); }
                    if (c.awoken && !c.IsDestroyed) Call(c, "OnDestroy");
                }
                MarkDestroyed(c);
                c.gameObject?.components.Remove(c);
            }
            else obj.IsDestroyed = true;
        }

        static void MarkDestroyed(Component c)
        {
            c.IsDestroyed = true;
            c.live = false;
            if (c is MonoBehaviour mb) { StopCoroutines(mb); CancelInvoke(mb, null); }
        }

        static void Compact()
        {
            objects.RemoveAll(g => g.IsDestroyed);
            comps.RemoveAll(c => c.IsDestroyed);
        }

        // ---- scenes ----
        internal static AsyncOperation RequestLoad(string name, bool async)
        {
            var op = new AsyncOperation();
            if (!Host.scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return op;
            }
            // Outside a frame, a non-async load finishes before LoadScene returns. Unity's
            // SceneManager.LoadScene does not load at once but completes in the next frame.
            if (!async && !inFrame) { LoadNow(name); op.isDone = true; return op; }
            sceneLoads.Add(new SceneLoad { name = name, op = op, frame = async ? Time.frameCount : -1 });
            return op;
        }

        static void ProcessSceneLoads()
        {
            foreach (SceneLoad s in sceneLoads.ToArray())
                if (Time.frameCount > s.frame)
                {
                    sceneLoads.Remove(s);
                    LoadNow(s.name);
                    s.op.isDone = true;
                }
        }

        static void LoadNow(string name)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.IsDestroyed && go.transform.parentRaw == null && !go.keepOnLoad) DestroyNow(go, true);
            Host.ActiveScene = name;
            Build(Host.scenes[name]);
        }

        // ---- reset (no callbacks) ----
        internal static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.IsDestroyed = true;
                foreach (Component c in go.components) { c.IsDestroyed = true; c.live = false; }
            }
            objects.Clear(); comps.Clear(); startQueue.Clear(); doomed.Clear(); delayedDestroys.Clear();
            invokes.Clear(); coroutines.Clear(); sceneLoads.Clear();
            building = 0; inFrame = false;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }   // only single loads are made

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName, false);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Engine.RequestLoad(sceneName, true);
        public static Scene GetActiveScene() => new Scene { name = Host.ActiveScene };
    }
}
