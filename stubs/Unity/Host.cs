// Stand-in for the Unity engine (the player loop, Time, Input, coroutines, Animation, AudioClip, AudioSource): frames run by hand, no sound device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine;

// Stand-in only, for the example and tests: runs the frames.
public static class Host
{
    public static float deltaTime = 0.1f;
    public static Vector3 mousePosition;
    public static bool isFocused = true, quitRequested;
    public static readonly List<Exception> exceptions = new();
    public static Resolution[] resolutions { get => Screen.resolutions; set => Screen.all = value; }

    internal static readonly List<GameObject> objects = new();
    internal static readonly List<Coroutine> coroutines = new();
    internal static readonly List<(MonoBehaviour owner, string method, float time, int frame)> invokes = new();
    internal static readonly List<AsyncOperation> pendingOps = new();
    internal static bool inFrame, endOfFrame;
    internal static long order;

    public static IEnumerable<GameObject> Objects => objects.Where(g => !g.destroyed).ToList();
    public static GameObject Find(string name) => Objects.FirstOrDefault(g => g.name == name);
    internal static List<Transform> Roots() => Objects.Where(g => g.transform.parent == null).Select(g => g.transform).ToList();
    static List<T> All<T>() where T : Component =>
        Objects.SelectMany(g => g.components).OfType<T>().Where(c => !c.destroyed).OrderBy(c => c.order).ToList();
    internal static void StopCoroutines(GameObject go) => coroutines.ForEach(c => c.done |= c.owner != null && c.owner.go == go);

    // Drops all objects (no messages) and state; the data folder is dataPath, else $PROGRAM_DATA.
    public static void Reset(string dataPath = null)
    {
        foreach (var g in objects) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
        objects.Clear(); coroutines.Clear(); invokes.Clear(); pendingOps.Clear(); exceptions.Clear();
        inFrame = endOfFrame = false;
        SceneManager.Reset(); Time.Reset(); Screen.Reset(); Input.keys.Clear(); Resources.cache.Clear();
        mousePosition = default; isFocused = true; quitRequested = false;
        Random.rng = new();
        Application.targetFrameRate = -1;
        Application.SetDataPath(dataPath);
        PlayerPrefs.prefs = null;
    }

    // One frame with these keys down and held.
    public static void Frame(params KeyCode[] pressed)
    {
        Input.keys = new(pressed ?? new KeyCode[0]);
        Time.Advance(deltaTime);
        inFrame = true; endOfFrame = false;
        // Only Start and Update are sent in this stub; Unity's player loop also sends FixedUpdate
        // and LateUpdate, which no object receives here.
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

        All<Animation>().ForEach(a => a.Tick());
        All<AudioSource>().ForEach(s => s.Tick());

        endOfFrame = true;
        for (int guard = 0; guard < 1000; guard++)
        {
            var ready = coroutines.Where(c => c.Ready(true)).ToList();
            if (ready.Count == 0) break;
            ready.ForEach(co => co.Step());
        }
        coroutines.RemoveAll(c => c.done);
        inFrame = endOfFrame = false;
        Input.keys.Clear();
    }

    // Runs frames until no coroutine, Invoke, Animation or request is left.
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
        if (obj is GameObject go)
        {
            bool wasActive = go.activeInHierarchy;
            go.dying = true;
            if (wasActive) go.HierarchyChanged(false);
            DestroyTree(go);
            go.transform.parent?.children.Remove(go.transform);
        }
        else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
        else if (obj is Component c)
        {
            c.Deactivate();
            if (c.awoken) Messages.Call(c, "OnDestroy");
            c.destroyed = true;
            c.go.components.Remove(c);
            coroutines.ForEach(co => co.done |= co.owner == c);
        }
        else
        {
            if (obj is ScriptableObject) { Messages.Call(obj, "OnDisable"); Messages.Call(obj, "OnDestroy"); }
            obj.destroyed = true;
        }
    }

    static void DestroyTree(GameObject go)
    {
        foreach (var c in go.components.ToList())
            if (c.awoken && !c.destroyed) Messages.Call(c, "OnDestroy");
        go.components.ForEach(c => c.destroyed = true);
        go.destroyed = true;
        objects.Remove(go);
        StopCoroutines(go);
        foreach (var child in go.transform.children.ToList()) { child.go.dying = true; DestroyTree(child.go); }
    }
}

public static class Time
{
    static double t;
    public static float time => (float)t;
    public static float deltaTime { get; private set; }
    public static int frameCount { get; private set; }
    internal static void Advance(float dt) { deltaTime = dt; t += dt; frameCount++; }
    internal static void Reset() { t = 0; deltaTime = 0; frameCount = 0; }
}

public static class Input
{
    internal static HashSet<KeyCode> keys = new();
    public static bool anyKey => keys.Count > 0;
    /// <summary>
    /// This is true in every frame that any key is held, unlike Unity, which reports it only in the
    /// frame a key goes down.
    /// </summary>
    public static bool anyKeyDown => anyKey;
    public static Vector3 mousePosition => Host.mousePosition;
    public static bool GetKey(KeyCode key) => keys.Contains(key);
    /// <summary>
    /// This is true in every frame the key is held, whereas Unity gives true only in the frame it
    /// was pressed.
    /// </summary>
    public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
}

public sealed class WaitForEndOfFrame { }

// Runs an IEnumerator and those it yields.
public sealed class Coroutine
{
    internal readonly MonoBehaviour owner;
    readonly Stack<IEnumerator> stack = new();
    internal bool done;
    bool atEndOfFrame;
    Func<bool> until = () => false;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

    internal bool Ready(bool endOfFramePhase)
    {
        if (done) return false;
        if (!owner || !owner.gameObject.activeInHierarchy) { done = true; return false; }
        return atEndOfFrame == endOfFramePhase && until();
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
                done = stack.Count == 0;
                continue;
            }
            if (top.Current is IEnumerator e) { stack.Push(e); continue; }
            atEndOfFrame = top.Current is WaitForEndOfFrame;
            int next = atEndOfFrame && Host.inFrame && !Host.endOfFrame ? Time.frameCount : Time.frameCount + 1;
            until = top.Current switch
            {
                Coroutine c => () => c.done,
                AsyncOperation a => () => a.isDone,
                _ => () => Time.frameCount >= next,
            };
            return;
        }
    }
}

public class AsyncOperation
{
    internal virtual bool isDone => true;
    internal virtual void WaitBriefly() { }
}

public sealed class AnimationEvent
{
    public string functionName = "";
    public float time;
}

public sealed class AnimationClip : Object
{
    internal readonly List<AnimationEvent> events = new();
    public AnimationClip() { name = "New Animation"; }
    public float length;
    public void AddEvent(AnimationEvent evt) { if (evt != null) events.Add(evt); }
}

// A clip plays for its length; then its events call their methods on the GameObject.
public sealed class Animation : Behaviour
{
    readonly List<(string name, AnimationClip clip)> clips = new();
    AnimationClip clip, playing;
    float elapsed;
    int startFrame;

    public bool isPlaying => playing != null;

    public void AddClip(AnimationClip clip, string newName)
    {
        if (clip == null) return;
        clips.RemoveAll(c => c.name == newName);
        clips.Add((newName, clip));
        if (this.clip == null) this.clip = clip;
    }

    public bool Play() => clip != null && Begin(clip);
    public bool Play(string animation) { var c = clips.FirstOrDefault(c => c.name == animation).clip; return c != null && Begin(c); }

    bool Begin(AnimationClip c)
    {
        if (!isActiveAndEnabled) return false;
        playing = c; elapsed = 0; startFrame = Time.frameCount;
        return true;
    }

    void OnDisable() => playing = null;

    internal void Tick()
    {
        if (playing == null || !isActiveAndEnabled || Time.frameCount <= startFrame) return;
        elapsed += Time.deltaTime;
        if (elapsed < playing.length - 1e-4f) return;
        var done = playing;
        playing = null;
        // In this stub every event fires together once the clip ends, ordered by time; Unity fires
        // each event when playback passes its own time.
        foreach (var ev in done.events.OrderBy(e => e.time).ToList())
            foreach (var c in gameObject.GetComponents<MonoBehaviour>()) Messages.Call(c, ev.functionName);
    }
}

public sealed class AudioClip : Object
{
    float[] data;
    int channels;
    AudioClip() { }
    public int samples { get; private set; }
    public int frequency { get; private set; }
    public float length => frequency > 0 ? (float)samples / frequency : 0f;

    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
    {
        if (channels <= 0 || frequency <= 0 || lengthSamples < 0) throw new ArgumentException("AudioClip.Create: bad format");
        return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
    }
    public bool SetData(float[] data, int offsetSamples)
    {
        if (data == null || offsetSamples < 0 || offsetSamples >= Math.Max(1, samples)) return false;
        int start = offsetSamples * channels;
        Array.Copy(data, 0, this.data, start, Math.Max(0, Math.Min(data.Length, this.data.Length - start)));
        return true;
    }
}

// Each clip played writes "[audio] name"; timeSamples advances with Time.
public sealed class AudioSource : Behaviour
{
    bool playing, paused;
    int samplePos;
    float oneShotUntil = float.NegativeInfinity;
    public AudioClip clip { get; set; }
    public bool isPlaying => (playing && !paused) || Time.time < oneShotUntil;
    public int timeSamples
    {
        get => samplePos;
        set => samplePos = clip == null ? 0 : Math.Clamp(value, 0, Math.Max(0, clip.samples - 1));
    }
    public float time => clip == null || clip.frequency == 0 ? 0f : (float)samplePos / clip.frequency;

    public void Play()
    {
        if (clip == null || !isActiveAndEnabled) return;
        if (playing && !paused) samplePos = 0;
        playing = true; paused = false;
        Console.WriteLine("[audio] " + clip.name);
    }
    public void Pause() { if (playing) paused = true; }
    public void Stop() { playing = paused = false; samplePos = 0; oneShotUntil = float.NegativeInfinity; }
    /// <summary>
    /// The volumeScale argument is ignored and nothing is heard; this stub only prints the clip
    /// name, unlike Unity, which mixes the clip at that volume.
    /// </summary>
    public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
    {
        if (clip == null || !isActiveAndEnabled) return;
        oneShotUntil = Math.Max(oneShotUntil, Time.time + clip.length);
        Console.WriteLine("[audio] " + clip.name);
    }

    void OnDisable() => playing = paused = false;

    internal void Tick()
    {
        if (!playing || paused || clip == null || !isActiveAndEnabled) return;
        samplePos += (int)Math.Round(Time.deltaTime * clip.frequency);
        if (samplePos >= clip.samples) { playing = false; samplePos = 0; }
    }
}
