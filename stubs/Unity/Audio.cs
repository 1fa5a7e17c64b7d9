// Stand-in for the Unity engine (Animation, AudioClip, AudioSource, AudioMixer, VideoPlayer, UnityWebRequest): plain state advanced by the host's frames, no sound device, real HTTP.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Reads a PCM .wav file's header (and 16-bit samples) into an AudioClip named after the file.</summary>
        public static AudioClip LoadWav(string path)
        {
            using var r = new BinaryReader(File.OpenRead(path));
            if (new string(r.ReadChars(4)) != "RIFF") throw new InvalidDataException("not a RIFF file: " + path);
            r.ReadInt32();
            if (new string(r.ReadChars(4)) != "WAVE") throw new InvalidDataException("not a WAVE file: " + path);
            int channels = 1, frequency = 44100, bits = 16;
            while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
            {
                string id = new string(r.ReadChars(4)); int size = r.ReadInt32();
                if (id == "fmt ")
                {
                    r.ReadInt16(); channels = r.ReadInt16(); frequency = r.ReadInt32(); r.ReadInt32(); r.ReadInt16(); bits = r.ReadInt16();
                    r.BaseStream.Seek(size - 16, SeekOrigin.Current);
                }
                else if (id == "data")
                {
                    int samples = size / Math.Max(1, bits / 8 * channels);
                    var clip = AudioClip.Create(Path.GetFileNameWithoutExtension(path), samples, channels, frequency, false);
                    if (bits == 16)
                    {
                        var data = new float[samples * channels];
                        for (int i = 0; i < data.Length; i++) data[i] = r.ReadInt16() / 32768f;
                        clip.SetData(data, 0);
                    }
                    return clip;
                }
                else r.BaseStream.Seek(size + (size & 1), SeekOrigin.Current);
            }
            throw new InvalidDataException("no data chunk: " + path);
        }
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; } = "";
        public float time { get; set; }
        public string stringParameter { get; set; } = "";
        public int intParameter { get; set; }
        public float floatParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    public sealed class AnimationClip : Object
    {
        readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
        public AnimationClip() { name = "New Animation"; }
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public bool legacy { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public AnimationEvent[] events { get => eventList.ToArray(); set { eventList.Clear(); if (value != null) eventList.AddRange(value); } }
        public void AddEvent(AnimationEvent evt) { if (evt != null) eventList.Add(evt); }
    }

    /// <summary>A playing clip runs for clip.length seconds of Time; when it ends its events call their methods on the GameObject.</summary>
    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<(string name, AnimationClip clip)> clips = new List<(string, AnimationClip)>();
        AnimationClip playing;
        string playingName;
        float elapsed;
        int startFrame;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool isPlaying => playing != null;
        public bool IsPlaying(string name) => playing != null && playingName == name;

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            clips.RemoveAll(c => c.name == newName);
            clips.Add((newName, clip));
            if (this.clip == null) this.clip = clip;
        }
        public void RemoveClip(string clipName) => clips.RemoveAll(c => c.name == clipName);
        public AnimationClip GetClip(string name) => clips.FirstOrDefault(c => c.name == name).clip;
        public int GetClipCount() => clips.Count;

        public bool Play() => clip != null && Begin(clip, clips.FirstOrDefault(c => c.clip == clip).name ?? clip.name);
        public bool Play(string animation) { var c = GetClip(animation); return c != null && Begin(c, animation); }
        public bool Play(PlayMode mode) => Play();
        public bool Play(string animation, PlayMode mode) => Play(animation);
        public void Stop() { playing = null; playingName = null; }
        public void Stop(string name) { if (IsPlaying(name)) Stop(); }

        bool Begin(AnimationClip c, string name)
        {
            if (!isActiveAndEnabled) return false;
            playing = c; playingName = name; elapsed = 0; startFrame = Time.frameCount;
            return true;
        }

        internal override void OnDisabledInternal() => Stop();

        internal void Tick()
        {
            if (playing == null || !isActiveAndEnabled || Time.frameCount <= startFrame) return;
            elapsed += Time.deltaTime;
            if (elapsed < playing.length - 1e-4f) return;
            var done = playing;
            Stop();
            foreach (var ev in done.events.OrderBy(e => e.time)) Fire(ev);
        }

        void Fire(AnimationEvent ev)
        {
            if (string.IsNullOrEmpty(ev.functionName)) return;
            foreach (var c in gameObject.GetComponents<MonoBehaviour>())
            {
                var m = Messages.Find(c.GetType(), ev.functionName, true);
                if (m == null) continue;
                var ps = m.GetParameters();
                object arg = null;
                if (ps.Length == 1)
                {
                    var t = ps[0].ParameterType;
                    arg = t == typeof(string) ? ev.stringParameter : t == typeof(int) ? ev.intParameter : t == typeof(float) ? ev.floatParameter
                        : t == typeof(AnimationEvent) ? ev : (object)ev.objectReferenceParameter;
                }
                Messages.Call(c, ev.functionName, arg, true);
            }
        }

        public IEnumerator GetEnumerator() => clips.Select(c => c.name).ToList().GetEnumerator();
    }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public sealed class AudioClip : Object
    {
        float[] data = Array.Empty<float>();
        internal AudioClip() { }
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public int channels { get; private set; } = 1;
        public float length => frequency > 0 ? (float)samples / frequency : 0f;
        public bool LoadAudioData() => true;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (channels <= 0 || frequency <= 0 || lengthSamples < 0) throw new ArgumentException("AudioClip.Create: bad format");
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }
        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null || offsetSamples < 0 || offsetSamples >= Math.Max(1, samples)) return false;
            int start = offsetSamples * channels, n = Math.Min(data.Length, this.data.Length - start);
            Array.Copy(data, 0, this.data, start, Math.Max(0, n));
            return true;
        }
        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null || offsetSamples < 0) return false;
            int start = offsetSamples * channels, n = Math.Min(data.Length, this.data.Length - start);
            if (n > 0) Array.Copy(this.data, start, data, 0, n);
            return true;
        }
    }

    /// <summary>No sound device: each Play/PlayOneShot writes "[audio] clip name"; timeSamples advances with Time.</summary>
    public sealed class AudioSource : Behaviour
    {
        bool playing, paused;
        int samplePos;
        float oneShotUntil = float.NegativeInfinity;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying => (playing && !paused) || Time.time < oneShotUntil;
        public int timeSamples
        {
            get => samplePos;
            set => samplePos = clip == null ? 0 : Math.Clamp(value, 0, Math.Max(0, clip.samples - 1));
        }
        public float time
        {
            get => clip == null || clip.frequency == 0 ? 0f : (float)samplePos / clip.frequency;
            set => timeSamples = clip == null ? 0 : (int)(value * clip.frequency);
        }

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            if (playing && !paused) samplePos = 0;
            playing = true; paused = false;
            Console.WriteLine("[audio] " + clip.name);
        }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void Pause() { if (playing) paused = true; }
        public void UnPause() => paused = false;
        public void Stop() { playing = false; paused = false; samplePos = 0; oneShotUntil = float.NegativeInfinity; }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !isActiveAndEnabled) return;
            oneShotUntil = Math.Max(oneShotUntil, Time.time + clip.length);
            Console.WriteLine("[audio] " + clip.name);
        }

        internal override void OnDisabledInternal() { playing = false; paused = false; }

        internal void Tick()
        {
            if (!playing || paused || clip == null || !isActiveAndEnabled) return;
            samplePos += (int)Math.Round(Time.deltaTime * clip.frequency);
            if (samplePos < clip.samples) return;
            if (loop && clip.samples > 0) samplePos %= clip.samples;
            else { playing = false; samplePos = 0; }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
        public bool ClearFloat(string name) => values.Remove(name);
        public AudioMixerGroup[] FindMatchingGroups(string subPath) => Array.Empty<AudioMixerGroup>();
    }
}

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip = 0, Url = 1 }

    public sealed class VideoPlayer : Behaviour
    {
        bool playing;
        public string url { get; set; }
        public VideoSource source { get; set; } = VideoSource.Url;
        public double time { get; set; }
        public bool isPlaying => playing;
        public bool isPaused => !playing;
        public bool isPrepared => true;
        public bool isLooping { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float playbackSpeed { get; set; } = 1f;
        public void Play() { if (isActiveAndEnabled) playing = true; }
        public void Pause() => playing = false;
        public void Stop() { playing = false; time = 0; }
        public void Prepare() { }
        internal override void OnDisabledInternal() => playing = false;
        internal void Tick() { if (playing && isActiveAndEnabled) time += Time.deltaTime * playbackSpeed; }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
        public byte[] data { get; internal set; } = Array.Empty<byte>();
        public bool isDone { get; internal set; }
    }

    /// <summary>A real HTTP request with HttpClient; the operation is done when it completes or fails.</summary>
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3, DataProcessingError = 4 }
        static readonly HttpClient http = new HttpClient();
        WWWForm form;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public Result result { get; private set; } = Result.InProgress;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;

        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest(uri, "POST") { form = formData ?? new WWWForm() };
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET");

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation(this);
            op.task = Send();
            Host.pendingOps.Add(op);
            return op;
        }

        async Task<(long, string, byte[], Exception)> Send()
        {
            try
            {
                using var cts = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(timeout > 0 ? timeout : 30));
                using var req = new HttpRequestMessage(new HttpMethod(method), url);
                if (form != null) req.Content = new FormUrlEncodedContent(form.fields);
                using var resp = await http.SendAsync(req, cts.Token).ConfigureAwait(false);
                var bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                return ((long)resp.StatusCode, System.Text.Encoding.UTF8.GetString(bytes), bytes, null);
            }
            catch (Exception ex) { return (0, null, null, ex); }
        }

        internal void Finish((long code, string text, byte[] bytes, Exception err) r)
        {
            responseCode = r.code;
            downloadHandler.text = r.text ?? "";
            downloadHandler.data = r.bytes ?? Array.Empty<byte>();
            downloadHandler.isDone = true;
            if (r.err != null) { result = Result.ConnectionError; error = r.err.InnerException?.Message ?? r.err.Message; }
            else if (r.code >= 400) { result = Result.ProtocolError; error = "HTTP/1.1 " + r.code; }
            else result = Result.Success;
            isDone = true;
        }

        public void Abort() { }
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task<(long, string, byte[], Exception)> task;
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public UnityWebRequest webRequest { get; }

        internal override void Poll()
        {
            if (task == null || !task.IsCompleted) return;
            webRequest.Finish(task.Result);
            Complete();
        }
        internal override void WaitBriefly()
        {
            try { task?.Wait(TimeSpan.FromSeconds(5)); } catch (AggregateException) { }
            Poll();
        }
    }
}
