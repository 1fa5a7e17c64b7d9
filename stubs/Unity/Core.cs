// Stand-in for the Unity engine (UnityEngine core objects): plain state and the lifecycle, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get => _name; set => _name = value ?? ""; }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => $"{name} ({GetType().Name})";
        public int GetInstanceID() => GetHashCode();

        public static void Destroy(Object obj) => Host.DestroyNow(obj);
        public static void Destroy(Object obj, float t) { if (t <= 0) Destroy(obj); else Host.timedDestroys.Add((obj, Time.time + t)); }
        public static void DestroyImmediate(Object obj) => Destroy(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.SetScene(SceneManager.dontDestroyHandle);
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, false, default, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false, default, false);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            Instantiate(original, parent, false, default, instantiateInWorldSpace);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, null, true, position, false);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Instantiate(original, parent, true, position, false);

        static T Instantiate<T>(T original, Transform parent, bool setPos, Vector3 pos, bool worldStays) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = Cloning.CreateTree(srcGo, map);
            clone.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToList()) if (pair.Key is Component c) Cloning.CopyFields(c, (Component)pair.Value, map);
            if (parent != null) clone.transform.SetParent(parent, worldStays);
            if (setPos) clone.transform.position = pos;
            if (clone.activeInHierarchy) clone.HierarchyChanged(true);
            return (T)map[original];
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var go in Host.Objects)
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) list.Add(g);
                foreach (var c in go.components) if (c is T t && !(c is Behaviour b && !b.enabled)) list.Add(t);
            }
            return list.ToArray();
        }
    }

    static class Cloning
    {
        internal static GameObject CreateTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name);
            go.activeSelf = src.activeSelf;
            map[src] = go;
            foreach (var c in src.components)
            {
                Component nc = c is Transform ? (c is RectTransform ? go.AddComponentInternal(typeof(RectTransform), false) : go.transform)
                                              : go.AddComponentInternal(c.GetType(), false);
                map[c] = nc;
            }
            foreach (Transform child in src.transform)
            {
                var cc = CreateTree(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static readonly HashSet<Type> skipDecl = new HashSet<Type> { typeof(Object), typeof(Component), typeof(MonoBehaviour) };
        internal static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (skipDecl.Contains(t)) continue;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t == typeof(Transform) && (f.Name == "_parent" || f.Name == "children")) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Events.UnityEventBase ev) return Activator.CreateInstance(ev.GetType());
            if (v is Array arr && arr.Rank == 1)
            {
                var na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(Remap(arr.GetValue(i), map), i);
                return na;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in list) nl.Add(Remap(e, map));
                return nl;
            }
            return v;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, enabledState, started;
        internal readonly long order = Host.NextOrder();
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go?.name ?? ""; set { if (go != null) go.name = value; } }
        public string tag { get => go?.tag; set { if (go != null) go.tag = value; } }

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
        public bool CompareTag(string t) => go.tag == t;

        internal virtual bool IsEnabledFlag => true;

        // Awake (first time) then OnEnable; called when the object is active in hierarchy.
        internal void Activate()
        {
            if (destroyed) return;
            if (!awoken)
            {
                awoken = true;
                Messages.Call(this, "Awake");
                if (destroyed || !go.activeInHierarchy) return;
            }
            if (IsEnabledFlag && !enabledState)
            {
                enabledState = true;
                OnEnabledInternal();
                Messages.Call(this, "OnEnable");
            }
        }

        internal void Deactivate()
        {
            if (!enabledState) return;
            enabledState = false;
            OnDisabledInternal();
            Messages.Call(this, "OnDisable");
        }

        internal virtual void OnEnabledInternal() { }
        internal virtual void OnDisabledInternal() { }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal override bool IsEnabledFlag => _enabled;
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
        public bool isActiveAndEnabled => !destroyed && _enabled && go != null && go.activeInHierarchy;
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
        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Messages.Call(this, methodName));
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in Host.coroutines) if (c.owner == this && c.root == routine) c.done = true; }
        public void StopAllCoroutines() { foreach (var c in Host.coroutines) if (c.owner == this) c.done = true; }
        public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.PendingInvoke { owner = this, method = methodName, time = Time.time + time, frame = Time.frameCount });
        public void CancelInvoke() => Host.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public bool IsInvoking(string methodName) => Host.invokes.Any(i => i.owner == this && i.method == methodName);
        public bool IsInvoking() => Host.invokes.Any(i => i.owner == this);
        public static void print(object message) => Debug.Log(message);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true, isAsset, dying;
        internal int sceneHandle;
        internal readonly long order = Host.NextOrder();
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            var tr = new Transform { go = this };
            components.Add(tr);
            if (!asset) { sceneHandle = SceneManager.CreationHandle; Host.objects.Add(this); }
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf { get => activeSelfField; internal set => activeSelfField = value; }
        public bool activeInHierarchy => !destroyed && !dying && !isAsset && activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Scene scene => new Scene(sceneHandle);

        public void SetActive(bool value)
        {
            if (activeSelfField == value || destroyed) return;
            bool before = activeInHierarchy;
            activeSelfField = value;
            bool after = activeInHierarchy;
            if (before != after) HierarchyChanged(after);
        }

        internal void HierarchyChanged(bool nowActive)
        {
            foreach (var c in components.ToList())
            {
                if (destroyed || activeInHierarchy != nowActive) return;
                if (nowActive) c.Activate(); else c.Deactivate();
            }
            if (!nowActive)
                foreach (var co in Host.coroutines) if (co.owner != null && co.owner.go == this) co.done = true;
            foreach (Transform child in transform)
                if (child.gameObject.activeSelfField) child.gameObject.HierarchyChanged(nowActive);
        }

        internal void SetScene(int handle)
        {
            sceneHandle = handle;
            foreach (Transform child in transform) child.gameObject.SetScene(handle);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => AddComponentInternal(type, true);

        internal Component AddComponentInternal(Type type, bool activate)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform r) return r;
                var old = transform;
                var rt = new RectTransform { go = this };
                rt.CopyFrom(old);
                components[0] = rt;
                old.destroyed = true;
                return rt;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rtype in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (rtype != null && GetComponent(rtype) == null) AddComponentInternal(rtype, activate);
            var comp = (Component)Activator.CreateInstance(type, true);
            comp.go = this;
            components.Add(comp);
            if (activate && activeInHierarchy) comp.Activate();
            return comp;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t && !c.destroyed) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            list.AddRange(g.GetComponents<T>());
            foreach (Transform child in g.transform) Collect(child.gameObject, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToList())
                if (c is MonoBehaviour && !c.destroyed) Messages.Call(c, methodName, value, true);
        }
        public bool CompareTag(string t) => tag == t;

        public static GameObject Find(string name) => Host.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        internal void CopyFrom(Transform o)
        {
            localPosition = o.localPosition; localScale = o.localScale; localRotation = o.localRotation;
            _parent = o._parent; children = o.children;
            if (_parent != null) _parent.children[_parent.children.IndexOf(o)] = this;
            foreach (var c in children) c._parent = this;
        }

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
        public void SetParent(Transform p) => SetParent(p, true);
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
            bool after = go.activeInHierarchy;
            if (before != after) go.HierarchyChanged(after);
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => _parent == null ? Host.Roots().IndexOf(this) : _parent.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Insert(Math.Clamp(index, 0, _parent.children.Count), this);
        }
        public void SetAsLastSibling() { if (_parent != null) { _parent.children.Remove(this); _parent.children.Add(this); } }
        public void SetAsFirstSibling() { if (_parent != null) { _parent.children.Remove(this); _parent.children.Insert(0, this); } }

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }
        public Quaternion rotation { get => localRotation; set => localRotation = value; }
        public Vector3 lossyScale => localScale;
        public Vector3 InverseTransformPoint(Vector3 p) => p - position;
        public Vector3 TransformPoint(Vector3 p) => p + position;
        public void Translate(Vector3 d) => localPosition += d;

        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (var part in n.Split('/'))
            {
                cur = cur.children.FirstOrDefault(c => c.name == part);
                if (cur == null) return null;
            }
            return cur;
        }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t._parent) if (t == p) return true; return false; }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set { localPosition.x = value.x; localPosition.y = value.y; }
        }
        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Messages.Call(so, "Awake");
            Messages.Call(so, "OnEnable");
            return so;
        }
    }

    // Message lookup by name on the most derived type first, public or not; cached per type.
    static class Messages
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

        // The most derived declaration wins; within it, a one-parameter overload is preferred when an argument is given.
        internal static MethodInfo Find(Type type, string name, bool withArg = false)
        {
            lock (cache)
            {
                if (cache.TryGetValue((type, name, withArg), out var m)) return m;
                for (Type t = type; t != null && t != typeof(object) && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                         .OrderBy(x => withArg ? 1 - x.GetParameters().Length : x.GetParameters().Length).FirstOrDefault();
                cache[(type, name, withArg)] = m;
                return m;
            }
        }

        internal static object Call(object target, string name, object arg = null, bool passArg = false)
        {
            var m = Find(target.GetType(), name, arg != null);
            if (m == null) return null;
            var ps = m.GetParameters();
            object[] args;
            if (ps.Length == 0) args = null;
            else if (arg != null && ps[0].ParameterType.IsInstanceOfType(arg)) args = new[] { arg };
            else if (arg == null && (passArg || ps[0].HasDefaultValue) && !ps[0].ParameterType.IsValueType) args = new object[] { ps[0].HasDefaultValue ? ps[0].DefaultValue : null };
            else return null;
            try
            {
                var result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (name == "Start" && result is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
                return result;
            }
            catch (Exception ex)
            {
                Host.ReportException(ex);
                return null;
            }
        }
    }
}
