// Stand-in for the Unity engine (value types, static services, attributes): plain state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
}

/// <summary>
/// This stub's Quaternion has no fields or operations, unlike Unity's, which has x, y, z and w.
/// </summary>
public struct Quaternion { }

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color white => new Color(1, 1, 1);
    public static Color yellow => new Color(1, 0.92156863f, 0.015686275f);
}

public struct Resolution { public int width, height; }

// Unity's keyboard key values.
public enum KeyCode
{
    None = 0, Backspace = 8, Tab, Clear = 12, Return, Pause = 19, Escape = 27,
    Space = 32, Exclaim, DoubleQuote, Hash, Dollar, Percent, Ampersand, Quote, LeftParen, RightParen, Asterisk, Plus, Comma, Minus, Period, Slash,
    Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, Colon, Semicolon, Less, Equals, Greater, Question, At,
    LeftBracket = 91, Backslash, RightBracket, Caret, Underscore, BackQuote,
    A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, LeftCurlyBracket, Pipe, RightCurlyBracket, Tilde, Delete,
    Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
    KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
    UpArrow, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
    F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
    Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
    RightCommand, LeftCommand, LeftWindows, RightWindows, AltGr, Help = 315, Print, SysReq, Break, Menu,
}

public static class Mathf
{
    public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    public static int Abs(int v) => Math.Abs(v);
    public static float Abs(float v) => Math.Abs(v);
    public static int Min(int a, int b) => Math.Min(a, b);
    public static int Max(int a, int b) => Math.Max(a, b);
    public static float Log10(float f) => MathF.Log10(f);
    public static int CeilToInt(float f) => (int)Math.Ceiling(f);
}

public static class Random
{
    internal static System.Random rng = new();
    public static void InitState(int seed) => rng = new System.Random(seed);
    public static int Range(int min, int maxExclusive) => min >= maxExclusive ? min : rng.Next(min, maxExclusive);
    /// <summary>
    /// NextDouble never returns 1, so the range is [0, 1), while Unity's value also includes 1.
    /// </summary>
    public static float value => (float)rng.NextDouble();
}

public static class Application
{
    static string folder;
    // The path given, else $PROGRAM_DATA, else ./Data.
    internal static void SetDataPath(string path) =>
        Directory.CreateDirectory(folder = Path.GetFullPath(new[] { path, Environment.GetEnvironmentVariable("PROGRAM_DATA"), "Data" }.First(p => !string.IsNullOrEmpty(p))));
    /// <summary>
    /// This stub gives a folder chosen by SetDataPath and creates it; Unity gives the player's own
    /// data folder.
    /// </summary>
    public static string dataPath { get { if (folder == null) SetDataPath(null); return folder; } }
    public static bool isFocused => Host.isFocused;
    public static int targetFrameRate { get; set; } = -1;
    public static void Quit() { Host.quitRequested = true; Console.WriteLine("[app] Quit"); }
}

public static class Screen
{
    internal static Resolution[] all;
    static Screen() => Reset();
    internal static void Reset()
    {
        all = new[] { R(1280, 720), R(1600, 900), R(1920, 1080) };
        width = 1920; height = 1080; fullScreen = true;
    }
    static Resolution R(int w, int h) => new Resolution { width = w, height = h };
    public static Resolution[] resolutions => (Resolution[])all.Clone();
    public static int width { get; private set; }
    public static int height { get; private set; }
    public static bool fullScreen { get; set; }
    /// <summary>
    /// The change applies at once in this stub; Unity applies it when the current frame ends.
    /// </summary>
    public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
}

// Kept in <data folder>/PlayerPrefs.json.
public static class PlayerPrefs
{
    internal static Dictionary<string, object> prefs;
    static string FilePath => Path.Combine(Application.dataPath, "PlayerPrefs.json");

    static Dictionary<string, object> Prefs => prefs ??= !File.Exists(FilePath) ? new()
        : (JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) ?? new())
            .ToDictionary(kv => kv.Key, kv => kv.Value switch { long l => (int)l, _ => (object)(kv.Value?.ToString() ?? "") });
    /// <summary>
    /// Each set writes the whole file straight away in this stub, whereas Unity writes to disk on
    /// Save or on quit.
    /// </summary>
    static void Set(string key, object value) { Prefs[key] = value; Save(); }
    static T Get<T>(string key, T def) => Prefs.TryGetValue(key, out var v) && v is T t ? t : def;
    static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs, Formatting.Indented));

    public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
    public static void SetInt(string key, int value) => Set(key, value);
    public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
    public static void SetString(string key, string value) => Set(key, value ?? "");
    public static bool HasKey(string key) => Prefs.ContainsKey(key);
    public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
}

// Assets are not code: Load gives a blank placeholder, cached per path and type.
public static class Resources
{
    internal static readonly Dictionary<(string, Type), Object> cache = new();
    public static T Load<T>(string path) where T : Object
    {
        if (cache.TryGetValue((path, typeof(T)), out var o) && o) return (T)o;
        // A path with no asset still yields a new object here, whereas Unity returns null.
        o = typeof(ScriptableObject).IsAssignableFrom(typeof(T)) ? ScriptableObject.Create(typeof(T)) : (Object)Activator.CreateInstance(typeof(T), true);
        o.name = path.Split('/').Last();
        return (T)(cache[(path, typeof(T))] = o);
    }
}

// Newtonsoft.Json: public and [SerializeField] fields, no properties, enums as numbers.
public static class JsonUtility
{
    sealed class FieldResolver : DefaultContractResolver
    {
        // Base class fields first.
        protected override List<MemberInfo> GetSerializableMembers(Type type) => type == null || type == typeof(object) ? new()
            : GetSerializableMembers(type.BaseType).Concat(type.GetFields(Messages.Declared).Where(Serialized)).ToList();
        static bool Serialized(FieldInfo f) => (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly
            && !f.IsDefined(typeof(NonSerializedAttribute), false) && Allowed(f.FieldType);
        static bool Allowed(Type t) => t.IsArray ? Allowed(t.GetElementType())
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? Allowed(t.GetGenericArguments()[0])
            : !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var p = base.CreateProperty(member, memberSerialization);
            p.Readable = p.Writable = true;
            return p;
        }
    }

    static readonly JsonSerializerSettings settings = new JsonSerializerSettings
    {
        ContractResolver = new FieldResolver(),
        ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        ObjectCreationHandling = ObjectCreationHandling.Replace,
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
    };

    public static string ToJson(object obj, bool prettyPrint = false) =>
        obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
    public static T FromJson<T>(string json)
    {
        if (string.IsNullOrEmpty(json)) return (T)(object)null;
        if (typeof(Object).IsAssignableFrom(typeof(T))) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + typeof(T).Name + "'.");
        return JsonConvert.DeserializeObject<T>(json, settings);
    }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine("[log] " + (message ?? "Null"));
    public static void LogError(object message) => Console.WriteLine("[error] " + (message ?? "Null"));
}

// A rectangle of sizeDelta around the position.
public static class RectTransformUtility
{
    public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
    {
        if (rect == null) return false;
        // The pivot, anchors, scale and camera are ignored, so the rectangle is centred on the
        // position, unlike Unity, which measures it from the pivot.
        Vector3 c = rect.position;
        return Math.Abs(screenPoint.x - c.x) <= rect.sizeDelta.x / 2 && Math.Abs(screenPoint.y - c.y) <= rect.sizeDelta.y / 2;
    }
}

public class WWWForm
{
    internal readonly List<KeyValuePair<string, string>> fields = new();
    public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
}

public class CanvasGroup : Behaviour
{
    public float alpha { get; set; } = 1f;
    public bool blocksRaycasts { get; set; } = true;
}

public class Sprite : Object
{
    public Sprite() { name = "Sprite"; }
}

[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { }
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    internal readonly Type type;
    public RequireComponent(Type requiredComponent) => type = requiredComponent;
}
