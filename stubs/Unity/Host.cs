// Stand-in for the Unity engine (the player loop, Time, Input, coroutines, scenes): a host that advances frames by hand.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Stand-in only: drives the frame loop. Game code never calls it; the example and tests do.</summary>
    public static partial class Host
    {
        /// <summary>The game time of one frame, in seconds.</summary>
        public static float deltaTime = 0.1f;
        /// <summary>What Input.mousePosition gives.</summary>
        public static Vector3 mousePosition;
        /// <summary>What Application.isFocused gives.</summary>
        public static bool isFocused = true;
        /// <summary>Set by Application.Quit().</summary>
        public static bool quitRequested;
        /// <summary>Input axes of the next frame (e.g. "Mouse ScrollWheel"); cleared after each frame.</summary>
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        /// <summary>Exceptions thrown by messages, coroutines and invokes (logged, as Unity does, and kept here).</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        public static void SetAxis(string name, float value) => axes[name] = value;
        public static Resolution[] resolutions { get => Screen.resolutions; set => Screen.resolutionsField = value; }
        /// <summary>The data folder (Application.dataPath / persistentDataPath).</summary>
        public static string dataPath => Application.dataPath;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<(Object obj, float time)> timedDestroys = new List<(Object, float)>();
        internal static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        internal static bool inFrame, endOfFrame;
        static long orderCounter;
        internal static long NextOrder() => ++orderCounter;

        internal class PendingInvoke { public MonoBehaviour owner; public string method; public float time; public int frame; }

        /// <summary>Every live GameObject in creation order.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(g => !g.destroyed).ToList();

        public static GameObject Find(string name, bool includeInactive = true) =>
            Objects.FirstOrDefault(g => g.name == name && (includeInactive || g.activeInHierarchy));

        internal static List<Transform> Roots() => Objects.Where(g => g.transform.parent == null).Select(g => g.transform).ToList();

        static IEnumerable<T> All<T>() where T : Component =>
            Objects.SelectMany(g => g.components).OfType<T>().Where(c => !c.destroyed).OrderBy(c => c.order).ToList();

        /// <summary>Destroys every object (no messages), clears scenes, time, input, caches and handlers.</summary>
        public static void Reset(string dataPath = null)
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); timedDestroys.Clear(); pendingOps.Clear(); exceptions.Clear();
            inFrame = endOfFrame = false;
            SceneManager.ResetAll();
            Time.ResetAll();
            Input.ResetAll();
            axes.Clear();
            mousePosition = Vector3.zero;
            Random.rng = new System.Random();
            EventSystems.EventSystem.current = null;
            Screen.ResetAll();
            isFocused = true; quitRequested = false;
            Application.targetFrameRate = -1;
            Application.SetDataPath(dataPath);
            PlayerPrefs.DropCache();
            Resources.cache.Clear();
        }

        /// <summary>Runs one frame with these keys pressed (down and held in this frame).</summary>
        public static void Frame(params KeyCode[] pressed)
        {
            Input.BeginFrame(pressed ?? Array.Empty<KeyCode>());
            Time.Advance(deltaTime);
            inFrame = true; endOfFrame = false;
            try
            {
                foreach (var (obj, t) in timedDestroys.ToList())
                    if (Time.time >= t - 1e-4f) { timedDestroys.Remove((obj, t)); Object.Destroy(obj); }

                var behaviours = All<MonoBehaviour>();
                foreach (var b in behaviours)
                    if (!b.destroyed && !b.started && b.awoken && b.isActiveAndEnabled) { b.started = true; Messages.Call(b, "Start"); }
                foreach (var b in behaviours)
                    if (!b.destroyed && b.started && b.isActiveAndEnabled) Messages.Call(b, "Update");

                foreach (var op in pendingOps.ToList()) op.WaitBriefly();
                pendingOps.RemoveAll(o => o.isDone);
                foreach (var co in coroutines.ToList()) if (co.Ready(false)) co.Step();
                coroutines.RemoveAll(c => c.done);

                foreach (var inv in invokes.ToList())
                {
                    if (inv.frame >= Time.frameCount || Time.time < inv.time - 1e-4f) continue;
                    invokes.Remove(inv);
                    if (inv.owner) Messages.Call(inv.owner, inv.method);
                }

                foreach (var a in All<Animation>()) a.Tick();
                foreach (var s in All<AudioSource>()) s.Tick();
                foreach (var v in All<Video.VideoPlayer>()) v.Tick();

                foreach (var b in behaviours)
                    if (!b.destroyed && b.started && b.isActiveAndEnabled) Messages.Call(b, "LateUpdate");

                endOfFrame = true;
                for (int guard = 0; guard < 1000; guard++)
                {
                    var ready = coroutines.Where(c => c.Ready(true)).ToList();
                    if (ready.Count == 0) break;
                    foreach (var co in ready) co.Step();
                }
                coroutines.RemoveAll(c => c.done);
            }
            finally
            {
                inFrame = endOfFrame = false;
                Input.EndFrame();
                axes.Clear();
            }
        }

        /// <summary>Runs empty frames until no coroutine, Invoke, playing Animation or web request is left; returns the frames run.</summary>
        public static int Idle(int maxFrames = 600)
        {
            int n = 0;
            while (n < maxFrames && Busy()) { Frame(); n++; }
            return n;
        }

        static bool Busy()
        {
            coroutines.RemoveAll(c => c.done || !c.owner);
            invokes.RemoveAll(i => !i.owner);
            return coroutines.Count > 0 || invokes.Count > 0 || pendingOps.Any(o => !o.isDone)
                || All<Animation>().Any(a => a.isPlaying && a.isActiveAndEnabled);
        }

        internal static void ReportException(Exception ex)
        {
            exceptions.Add(ex);
            Console.WriteLine($"[exception] {ex.GetType().Name}: {ex.Message}");
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            switch (obj)
            {
                case GameObject go:
                    bool wasActive = go.activeInHierarchy;
                    go.dying = true;
                    if (wasActive) go.HierarchyChanged(false);
                    DestroyTree(go);
                    go.transform.parent?.children.Remove(go.transform);
                    break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    c.Deactivate();
                    if (c.awoken) Messages.Call(c, "OnDestroy");
                    c.destroyed = true;
                    c.go.components.Remove(c);
                    foreach (var co in coroutines) if (co.owner == c) co.done = true;
                    break;
                default:
                    if (obj is ScriptableObject) { Messages.Call(obj, "OnDisable"); Messages.Call(obj, "OnDestroy"); }
                    obj.destroyed = true;
                    break;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToList())
                if (c.awoken && !c.destroyed) Messages.Call(c, "OnDestroy");
            foreach (var c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
            foreach (var co in coroutines) if (co.owner != null && co.owner.go == go) co.done = true;
            foreach (var child in go.transform.children.ToList()) { child.gameObject.dying = true; DestroyTree(child.gameObject); }
        }
    }

    public static class Time
    {
        static double timeD, unscaledD;
        public static float time => (float)timeD;
        public static float unscaledTime => (float)unscaledD;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup => (float)unscaledD;
        public static float timeSinceLevelLoad => time;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            timeD += deltaTime;
            unscaledD += dt;
            frameCount++;
        }
        internal static void ResetAll() { timeD = unscaledD = 0; deltaTime = unscaledDeltaTime = 0; frameCount = 0; timeScale = 1f; }
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();

        internal static void BeginFrame(KeyCode[] pressed)
        {
            held = new HashSet<KeyCode>(pressed);
            down = new HashSet<KeyCode>(pressed);
            up = new HashSet<KeyCode>(last.Where(k => !held.Contains(k)));
        }
        internal static void EndFrame() { last = held; held = new HashSet<KeyCode>(); down = new HashSet<KeyCode>(); up = new HashSet<KeyCode>(); }
        internal static void ResetAll() { held.Clear(); down.Clear(); up.Clear(); last.Clear(); }

        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => down.Count > 0;
        public static Vector3 mousePosition => Host.mousePosition;
        public static Vector2 mouseScrollDelta => new Vector2(0, GetAxis("Mouse ScrollWheel"));
        public static string inputString => "";
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
        public static float GetAxis(string axisName) => Host.axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.unscaledTime + time; }
        public override bool keepWaiting => Time.unscaledTime < until - 1e-4f;
    }

    public sealed class Coroutine : YieldInstruction
    {
        enum Wait { NextFrame, EndOfFrame, Seconds, Routine, Async }
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        Wait wait;
        int readyFrame;
        float resumeTime;
        Coroutine waitOn;
        AsyncOperation op;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; root = routine; stack.Push(routine); }

        internal bool Ready(bool endOfFramePhase)
        {
            if (done) return false;
            if (!owner || !owner.gameObject.activeInHierarchy) { done = true; return false; }
            if (endOfFramePhase) return wait == Wait.EndOfFrame && Time.frameCount >= readyFrame;
            switch (wait)
            {
                case Wait.NextFrame: return Time.frameCount >= readyFrame;
                case Wait.Seconds: return Time.frameCount >= readyFrame && Time.time >= resumeTime - 1e-4f;
                case Wait.Routine: return waitOn == null || waitOn.done;
                case Wait.Async: return op.isDone;
                default: return false;
            }
        }

        internal void Step()
        {
            while (!done)
            {
                if (!owner || !owner.gameObject.activeInHierarchy) { done = true; return; }
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Host.ReportException(ex); done = true; return; }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; return; }
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator e: stack.Push(e); continue;
                    case WaitForEndOfFrame _:
                        wait = Wait.EndOfFrame;
                        readyFrame = Host.inFrame && !Host.endOfFrame ? Time.frameCount : Time.frameCount + 1;
                        return;
                    case WaitForSeconds w: wait = Wait.Seconds; resumeTime = Time.time + w.seconds; readyFrame = Time.frameCount + 1; return;
                    case Coroutine c: wait = Wait.Routine; waitOn = c; return;
                    case AsyncOperation a: wait = Wait.Async; op = a; return;
                    default: wait = Wait.NextFrame; readyFrame = Time.frameCount + 1; return;
                }
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool _done;
        Action<AsyncOperation> _completed;
        public bool isDone { get { if (!_done) Poll(); return _done; } }
        public float progress => isDone ? 1f : 0f;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value?.Invoke(this); else _completed += value; }
            remove { _completed -= value; }
        }
        internal void Complete()
        {
            if (_done) return;
            _done = true;
            var c = _completed; _completed = null;
            c?.Invoke(this);
        }
        internal virtual void Poll() { }
        internal virtual void WaitBriefly() { }
        internal static AsyncOperation Finished() { var op = new AsyncOperation(); op._done = true; return op; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        readonly int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }
        public int handle => m_Handle;
        public string name => SceneManager.names.TryGetValue(m_Handle, out var n) ? n : null;
        public bool isLoaded => SceneManager.loaded.Contains(m_Handle) || m_Handle == SceneManager.dontDestroyHandle;
        public int buildIndex => -1;
        public string path => name == null ? "" : "Assets/Scenes/" + name + ".unity";
        public bool IsValid() => m_Handle != 0 && SceneManager.names.ContainsKey(m_Handle);
        public int rootCount => GetRootGameObjects().Length;
        public GameObject[] GetRootGameObjects()
        {
            int h = m_Handle;
            return Host.Objects.Where(g => g.transform.parent == null && g.sceneHandle == h).ToArray();
        }
        public bool Equals(Scene other) => m_Handle == other.m_Handle;
        public override bool Equals(object obj) => obj is Scene s && Equals(s);
        public override int GetHashCode() => m_Handle;
        public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;
        public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
    }

    public static class SceneManager
    {
        internal const int dontDestroyHandle = -1;
        internal static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        internal static readonly List<int> loaded = new List<int>();
        static int activeHandle, nextHandle = 1;
        static int? building;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static int CreationHandle => building ?? activeHandle;

        static SceneManager() => ResetAll();

        internal static void ResetAll()
        {
            names.Clear(); loaded.Clear();
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
            names[dontDestroyHandle] = "DontDestroyOnLoad";
            building = null;
            activeHandle = NewScene("Untitled");
        }

        static int NewScene(string name)
        {
            int h = nextHandle++;
            names[h] = name;
            loaded.Add(h);
            return h;
        }

        public static int sceneCount => loaded.Count;
        public static Scene GetActiveScene() => new Scene(activeHandle);
        public static bool SetActiveScene(Scene scene)
        {
            if (!loaded.Contains(scene.handle)) return false;
            var old = GetActiveScene();
            activeHandle = scene.handle;
            activeSceneChanged?.Invoke(old, scene);
            return true;
        }
        public static Scene GetSceneAt(int index) => new Scene(loaded[index]);
        public static Scene GetSceneByName(string name)
        {
            foreach (var h in loaded) if (names[h] == name) return new Scene(h);
            return default;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                var old = loaded.ToList();
                foreach (var root in Host.Objects.Where(g => g.transform.parent == null && g.sceneHandle != dontDestroyHandle).ToList())
                    Object.Destroy(root);
                loaded.Clear();
                foreach (var h in old) sceneUnloaded?.Invoke(new Scene(h));
            }
            int handle = NewScene(sceneName);
            if (mode == LoadSceneMode.Single) SetActiveScene(new Scene(handle));
            var prev = building;
            building = handle;
            try { sceneLoaded?.Invoke(new Scene(handle), mode); }
            finally { building = prev; }
        }
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex.ToString());

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            LoadScene(sceneName, mode);
            return AsyncOperation.Finished();
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!loaded.Contains(scene.handle)) return null;
            foreach (var root in scene.GetRootGameObjects()) Object.Destroy(root);
            loaded.Remove(scene.handle);
            if (activeHandle == scene.handle && loaded.Count > 0) SetActiveScene(new Scene(loaded[0]));
            sceneUnloaded?.Invoke(scene);
            return AsyncOperation.Finished();
        }
    }
}
