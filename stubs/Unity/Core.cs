// Stand-in for the Unity engine (core objects and the lifecycle): plain state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    string _name = "";
    public virtual string name { get => _name; set => _name = value ?? ""; }

    // A destroyed object equals null, as in Unity.
    static bool IsNull(Object o) => (object)o == null || o.destroyed;
    public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !IsNull(o);
    public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
    public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    public override string ToString() => $"{name} ({GetType().Name})";

    /// <summary>
    /// The object is destroyed at once in this stub, so OnDisable and OnDestroy run inside the call
    /// and it equals null straight after; Unity defers the destruction to the end of the current
    /// frame.
    /// </summary>
    public static void Destroy(Object obj) => Host.DestroyNow(obj);
    // The active objects and enabled components of type T.
    public static T[] FindObjectsOfType<T>() where T : Object =>
        Host.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.Prepend<Object>(g))
            .Where(o => o is not Behaviour b || b.enabled).OfType<T>().ToArray();

    public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, null);
    /// <summary>
    /// The rotation argument is ignored in this stub, unlike Unity, which applies it to the clone.
    /// </summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Clone(original, parent, position);

    // Copies the tree; fields pointing into it point into the copy.
    static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
    {
        if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject src = original as GameObject ?? (original as Component).go;
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        GameObject clone = CreateTree(src, map);
        clone.name = src.name + "(Clone)";
        // Every instance field of each component is copied through reflection in this stub,
        // including private fields without SerializeField; Unity copies only serialized fields and
        // leaves the others at their defaults.
        foreach (var (from, to) in map.ToList().Where(p => p.Key is Component))
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(Messages.Declared))
                    if (t != typeof(Transform) || f.Name != "_parent" && f.Name != "children") f.SetValue(to, Remap(f.GetValue(from), map));
        if (parent != null) clone.transform.SetParent(parent, false);
        if (position != null) clone.transform.position = position.Value;
        if (clone.activeInHierarchy) clone.HierarchyChanged(true);
        return (T)map[original];
    }

    static GameObject CreateTree(GameObject src, Dictionary<object, object> map)
    {
        var go = new GameObject(src.name) { active = src.active };
        map[src] = go;
        foreach (var c in src.components)
            map[c] = c is Transform && c is not RectTransform ? go.transform : go.Add(c.GetType(), false);
        foreach (var child in src.transform.children) CreateTree(child.go, map).transform.SetParent(go.transform, false);
        return go;
    }

    static object Remap(object v, Dictionary<object, object> map)
    {
        if (v == null) return null;
        if (map.TryGetValue(v, out var m)) return m;
        // A UnityEvent field gets a new empty event in this stub, whereas Unity copies its
        // persistent listeners into the clone.
        if (v is Events.IUnityEvent) return Activator.CreateInstance(v.GetType());
        if (v is Array a && a.Rank == 1)
        {
            var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
            return na;
        }
        if (v is not IList list || !v.GetType().IsGenericType || v.GetType().GetGenericTypeDefinition() != typeof(List<>)) return v;
        var nl = (IList)Activator.CreateInstance(v.GetType());
        foreach (var e in list) nl.Add(Remap(e, map));
        return nl;
    }
}

public class Component : Object
{
    internal GameObject go;
    internal bool awoken, enabledState, started;
    internal readonly long order = ++Host.order;
    public GameObject gameObject => go;
    public Transform transform => go?.transform;
    public override string name { get => go?.name ?? ""; set { if (go != null) go.name = value; } }

    public T GetComponent<T>() => go.GetComponent<T>();

    // Awake (once), then OnEnable, when the object is active in hierarchy.
    internal void Activate()
    {
        if (destroyed) return;
        if (!awoken)
        {
            awoken = true;
            Messages.Call(this, "Awake");
            if (destroyed || !go.activeInHierarchy) return;
        }
        if ((this as Behaviour)?.enabled == false || enabledState) return;
        enabledState = true;
        Messages.Call(this, "OnEnable");
    }

    internal void Deactivate()
    {
        if (!enabledState) return;
        enabledState = false;
        Messages.Call(this, "OnDisable");
    }
}

public class Behaviour : Component
{
    bool _enabled = true;
    public bool enabled
    {
        get => _enabled;
        set
        {
            if (_enabled == value) return;
            _enabled = value;
            if (destroyed || go == null || !awoken || !go.activeInHierarchy) return;
            if (value) Activate(); else Deactivate();
        }
    }
    internal bool isActiveAndEnabled => !destroyed && _enabled && go != null && go.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (routine == null) throw new NullReferenceException("routine is null");
        if (!gameObject.activeInHierarchy)
        {
            Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
            return null;
        }
        var co = new Coroutine(this, routine);
        Host.coroutines.Add(co);
        co.Step();
        return co;
    }
    public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time, Time.frameCount));
    public void CancelInvoke() => Host.invokes.RemoveAll(i => i.owner == this);
}

public class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal bool active = true, dying;
    internal int sceneHandle = SceneManager.CreationHandle;

    public GameObject() : this("New Game Object") { }
    public GameObject(string name)
    {
        this.name = name;
        components.Add(new Transform { go = this });
        Host.objects.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public bool activeSelf => active;
    public bool activeInHierarchy => !destroyed && !dying && active && (transform.parent == null || transform.parent.go.activeInHierarchy);

    public void SetActive(bool value)
    {
        if (active == value || destroyed) return;
        bool before = activeInHierarchy;
        active = value;
        if (before != activeInHierarchy) HierarchyChanged(!before);
    }

    internal void HierarchyChanged(bool nowActive)
    {
        foreach (var c in components.ToList())
        {
            if (destroyed || activeInHierarchy != nowActive) return;
            if (nowActive) c.Activate(); else c.Deactivate();
        }
        if (!nowActive) Host.StopCoroutines(this);
        foreach (var child in transform.children.ToList())
            if (child.go.active) child.go.HierarchyChanged(nowActive);
    }

    internal void SetScene(int handle)
    {
        sceneHandle = handle;
        foreach (var child in transform.children) child.go.SetScene(handle);
    }

    public T AddComponent<T>() where T : Component => (T)Add(typeof(T), true);

    internal Component Add(Type type, bool activate)
    {
        if (type == typeof(Transform)) return transform;
        if (type == typeof(RectTransform))
        {
            if (transform is RectTransform r) return r;
            var old = transform;
            components[0] = new RectTransform
            {
                go = this, localPosition = old.localPosition, localScale = old.localScale, rotation = old.rotation, _parent = old._parent, children = old.children,
            };
            if (old._parent != null) old._parent.children[old._parent.children.IndexOf(old)] = transform;
            foreach (var c in old.children) c._parent = transform;
            old.destroyed = true;
            return transform;
        }
        foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            if (!components.Any(c => req.type.IsInstanceOfType(c) && !c.destroyed)) Add(req.type, activate);
        var comp = (Component)Activator.CreateInstance(type, true);
        comp.go = this;
        components.Add(comp);
        if (activate && activeInHierarchy) comp.Activate();
        return comp;
    }

    public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
}

public class Transform : Component, IEnumerable
{
    internal Transform _parent;
    internal List<Transform> children = new();
    public Vector3 localPosition;
    public Vector3 localScale = Vector3.one;
    public Quaternion rotation;

    public Transform parent => _parent;
    public void SetParent(Transform p, bool worldPositionStays)
    {
        if (p == this || p == _parent) return;
        for (var a = p; a != null; a = a._parent) if (a == this) return;
        bool before = go.activeInHierarchy;
        Vector3 world = position;
        _parent?.children.Remove(this);
        _parent = p;
        if (p != null) { p.children.Add(this); go.SetScene(p.go.sceneHandle); }
        if (worldPositionStays) position = world;
        if (before != go.activeInHierarchy) go.HierarchyChanged(!before);
    }
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    public int GetSiblingIndex() => _parent == null ? Host.Roots().IndexOf(this) : _parent.children.IndexOf(this);
    /// <summary>
    /// A root transform keeps its place in this stub, unlike Unity, which moves it to the end of
    /// its scene's root list.
    /// </summary>
    public void SetAsLastSibling() { if (_parent != null) { _parent.children.Remove(this); _parent.children.Add(this); } }

    public Vector3 position
    {
        // Only local positions are added up in this stub, so parent rotation and scale have no
        // effect; Unity composes the full parent matrix.
        get => _parent == null ? localPosition : _parent.position + localPosition;
        set => localPosition = _parent == null ? value : value - _parent.position;
    }
    /// <summary>
    /// Only the position is subtracted, unlike Unity, which also undoes rotation and scale.
    /// </summary>
    public Vector3 InverseTransformPoint(Vector3 p) => p - position;
    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta = new Vector2(100, 100);
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject => (T)Create(typeof(T));
    internal static ScriptableObject Create(Type type)
    {
        var so = (ScriptableObject)Activator.CreateInstance(type, true);
        Messages.Call(so, "Awake");
        Messages.Call(so, "OnEnable");
        return so;
    }
}

// Messages: found by name, most derived type first, public or not.
static class Messages
{
    internal const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly Dictionary<(Type, string), MethodInfo> cache = new();

    static MethodInfo Find(Type type, string name)
    {
        if (cache.TryGetValue((type, name), out var m)) return m;
        for (Type t = type; t != null && t != typeof(object) && m == null; t = t.BaseType)
            m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0 && !x.IsGenericMethodDefinition);
        return cache[(type, name)] = m;
    }

    // Exceptions are reported, not thrown.
    internal static void Call(object target, string name)
    {
        var m = Find(target.GetType(), name);
        if (m == null) return;
        try { m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null); }
        catch (Exception ex) { Host.ReportException(ex); }
    }
}
