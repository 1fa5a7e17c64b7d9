// Stand-in for the Unity engine (SceneManager, AudioMixer, VideoPlayer, UnityWebRequest): plain state, real HTTP.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly int handle;
        internal Scene(int handle) => this.handle = handle;
        public string name => SceneManager.names.TryGetValue(handle, out var n) ? n : null;
    }

    // sceneLoaded lets the host build a loaded scene; objects made meanwhile belong to it.
    public static class SceneManager
    {
        internal static readonly Dictionary<int, string> names = new();
        static readonly List<int> loaded = new();
        static int active, building, next = 1;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static int CreationHandle => building > 0 ? building : active;
        public static Scene GetActiveScene() => new(active);

        static SceneManager() => Reset();
        internal static void Reset() { names.Clear(); loaded.Clear(); sceneLoaded = null; building = 0; active = NewScene("Untitled"); }
        static int NewScene(string name) { names[next] = name; loaded.Add(next); return next++; }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single) { Host.Roots().ForEach(r => Object.Destroy(r.go)); loaded.Clear(); }
            int prev = building;
            building = NewScene(sceneName);
            if (mode == LoadSceneMode.Single) active = building;
            try { sceneLoaded?.Invoke(new Scene(building), mode); }
            finally { building = prev; }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // This stub loads the scene at once, before returning, whereas Unity finishes an async
            // load over later frames.
            LoadScene(sceneName, mode);
            return new AsyncOperation();
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            int h = loaded.FirstOrDefault(x => names[x] == sceneName);
            if (h == 0) return null;
            Host.Roots().Where(r => r.go.sceneHandle == h).ToList().ForEach(r => Object.Destroy(r.go));
            loaded.Remove(h);
            if (active == h && loaded.Count > 0) active = loaded[0];
            return new AsyncOperation();
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        /// <summary>
        /// This stub stores nothing and always returns true, whereas Unity returns false for a name
        /// that is not an exposed parameter.
        /// </summary>
        public bool SetFloat(string name, float value) => true;
    }
}

namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        public string url { get; set; }
        public double time { get; set; }
        /// <summary>
        /// Play and Pause do nothing here, whereas Unity's VideoPlayer starts and pauses playback.
        /// </summary>
        public void Play() { }
        public void Pause() { }
    }
}

namespace UnityEngine.Networking
{
    // A real HTTP POST; the operation is done when it ends.
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient http = new();
        string url;
        WWWForm form;
        UnityWebRequest() { }

        public static UnityWebRequest Post(string uri, WWWForm formData) => new() { url = uri, form = formData ?? new WWWForm() };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { task = Send() };
            Host.pendingOps.Add(op);
            return op;
        }

        async Task Send()
        {
            try
            {
                // Here the response is discarded and errors are swallowed, whereas Unity's request
                // reports its result and response data.
                using var resp = await http.PostAsync(url, new FormUrlEncodedContent(form.fields), new CancellationTokenSource(30000).Token).ConfigureAwait(false);
            }
            catch (Exception) { }
        }

        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;
        internal UnityWebRequestAsyncOperation() { }
        internal override bool isDone => task.IsCompleted;
        internal override void WaitBriefly() => task.Wait(5000);
    }
}
