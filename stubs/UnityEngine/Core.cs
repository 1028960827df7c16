// Stand-in for Unity's engine (UnityEngine): objects, components, transforms, the frame loop, coroutines, triggers,
// time, input, PlayerPrefs, Resources and JSON. The host drives it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objectName;
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }
        public override string ToString() => name;
        public override int GetHashCode() => id;
        public override bool Equals(object o) => o is Object u ? this == u : o == null && !this;
        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        internal virtual void DestroyNow() => destroyed = true;

        public static void Destroy(Object o, float t = 0)
        {
            if (!o) return;
            if (t > 0) Engine.After(t, () => Destroy(o));
            else if (!Engine.pendingDestroy.Contains(o)) Engine.pendingDestroy.Add(o);
        }

        public static void DestroyImmediate(Object o) { if (o) o.DestroyNow(); }
        /// <summary>
        /// Marks the root of the given object's hierarchy, whatever object is passed; Unity acts
        /// only on root objects and warns for others.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { var go = o as GameObject ?? (o as Component)?.gameObject; if (go) go.transform.root.gameObject.sceneName = null; }
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var c = Instantiate(original, null);
            var t = (c as GameObject ?? (c as Component).gameObject).transform;
            t.position = position; t.rotation = rotation;
            return c;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = Clone(source, parent, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            clone.SetActive(source.activeSelf);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, tag = source.tag };
            go.active = false;
            map[source] = go;
            var s = (RectTransform)source.transform;
            var t = (RectTransform)go.transform;
            if (parent) t.SetParent(parent, false);
            t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
            t.sizeDelta = s.sizeDelta; t.pivot = s.pivot; t.anchorMin = s.anchorMin; t.anchorMax = s.anchorMax;
            map[s] = t;
            foreach (var c in source.components)
                if (!(c is Transform)) { var copy = (Component)Activator.CreateInstance(c.GetType(), true); copy.made = c.made; go.Attach(copy); map[c] = copy; }
            foreach (Transform child in s)
                Clone(child.gameObject, t, map).active = child.gameObject.activeSelf;
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Object).Assembly;
            foreach (var f in Engine.Fields(from.GetType()))
                if (engine ? !f.IsNotSerialized : Engine.Serialized(f)) f.SetValue(to, Remap(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).enabledSelf = b.enabledSelf;
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            // Arrays of value types are returned as they are, so a clone shares the original's
            // array; other class instances, such as serializable nested classes, are shared too,
            // where Unity copies them.
            if (v is Array a && !a.GetType().GetElementType().IsValueType)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) copy.Add(Remap(e, map));
                return copy;
            }
            return v;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal string sceneName = Engine.currentScene;
        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Engine.objects.Add(this);
            // Every object gets a RectTransform, not only UI objects as in Unity; Clone relies on
            // this cast.
            transform = new RectTransform();
            Attach(transform);
        }

        public GameObject(string name, params Type[] types) : this(name) { foreach (var t in types) AddComponent(t); }

        internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!GetComponent(r.m_Type)) AddComponent(r.m_Type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.made = Engine.making;
            Attach(c);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                list.AddRange(g.components.OfType<T>());
                foreach (Transform c in g.transform) Walk(c.gameObject);
            }
            Walk(this);
            return list.ToArray();
        }

        /// <summary>
        /// Compares whole names only; Unity also treats a name containing '/' as a path.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        internal override void DestroyNow()
        {
            if (destroyed) return;
            bool wasActive = activeInHierarchy;
            foreach (Transform c in transform.children.ToList()) c.gameObject.DestroyNow();
            foreach (var c in components.ToList()) c.Kill(wasActive);
            destroyed = true;
            transform.SetParent(null, true);
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal bool awoken;
        // Made by a scene builder or a prefab (what Unity's scene and prefab files assign), not by the game's code.
        internal bool made;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() { for (var t = transform; t != null; t = t.parent) { var c = t.GetComponent<T>(); if (c != null) return c; } return default; }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (this is Transform) { gameObject.DestroyNow(); return; }
            Kill(gameObject.activeInHierarchy);
        }

        internal void Kill(bool wasActive)
        {
            if (destroyed) return;
            if (wasActive && this is Behaviour b && b.onEnabled) { b.onEnabled = false; Engine.Send(this, "OnDisable"); }
            if (awoken) Engine.Send(this, "OnDestroy");
            destroyed = true;
            gameObject.components.Remove(this);
            Engine.behaviours.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledSelf = true, onEnabled, started;
        public bool isActiveAndEnabled => enabledSelf && gameObject.activeInHierarchy;

        public bool enabled
        {
            get => enabledSelf;
            set
            {
                if (enabledSelf == value) return;
                enabledSelf = value;
                if (!awoken || !gameObject.activeInHierarchy) return;
                onEnabled = value;
                Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// On an inactive object the coroutine just ends on its first Advance, where Unity logs an
        /// error and does not start it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            c.Advance();
            return c;
        }

    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 position { get => parentT == null ? localPosition : parentT.TransformPoint(localPosition); set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        public Quaternion rotation { get => parentT == null ? localRotation : parentT.rotation * localRotation; set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentT == null ? local : parentT.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var q = Quaternion.Inverse(localRotation) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - localPosition);
            return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        public void LookAt(Vector3 target) { if (target != position) rotation = Quaternion.LookRotation(target - position); }
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (p == parentT) return;
            var (pos, rot, scale) = (position, rotation, lossyScale);
            bool was = gameObject.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (p != null) gameObject.sceneName = p.root.gameObject.sceneName;
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                var ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (!gameObject.destroyed && was != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !was);
        }

        List<Transform> Siblings => parentT?.children;
        /// <summary>
        /// Root objects have no siblings list, so their order reads as 0 and is never changed,
        /// unlike Unity, which orders scene roots too.
        /// </summary>
        public int GetSiblingIndex() => Siblings?.IndexOf(this) ?? 0;
        public void SetSiblingIndex(int i) { var s = Siblings; if (s == null) return; s.Remove(this); s.Insert(Math.Clamp(i, 0, s.Count), this); }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// anchoredPosition is localPosition's x and y, with no offset from the anchors as in
        /// Unity.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        /// <summary>
        /// The rect is sizeDelta around the pivot, e.g. size 100x50 with pivot (0.5,0.5) gives
        /// (-50,-25,100,50); anchors never stretch it by the parent's size as in Unity.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        public void GetWorldCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// Every collider, a MeshCollider included, is a box: center moved by the transform, size
        /// scaled by the absolute lossy scale, and rotation ignored, so a rotated box is not
        /// enclosed as Unity's world bounds would be.
        /// </summary>
        public Bounds bounds
        {
            get { var s = transform.lossyScale; return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)))); }
        }
    }

    public class BoxCollider : Collider { }
    public class MeshCollider : Collider { public Mesh sharedMesh; }

    public class ScriptableObject : Object
    {
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) => seconds = s; }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction { readonly Func<bool> f; public WaitUntil(Func<bool> f) => this.f = f; public override bool keepWaiting => !f(); }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> waiting;
        internal bool done;

        internal void Advance()
        {
            while (!done)
            {
                if (!owner || !owner.gameObject.activeInHierarchy || stack.Count == 0) { done = true; return; }
                if (waiting != null) { if (!waiting()) return; waiting = null; }
                var top = stack.Peek();
                if (!top.MoveNext()) { stack.Pop(); continue; }
                switch (top.Current)
                {
                    case IEnumerator e: stack.Push(e); continue;
                    case Coroutine c: waiting = () => c.done; return;
                    case WaitForSeconds w: var until = Time.time + w.seconds; waiting = () => Time.time >= until - 1e-5f; return;
                    case AsyncOperation a: waiting = () => a.isDone; return;
                    // Null and any other value resume at the next Advance, which for a coroutine
                    // started in Start or Update is the loop later in the same Step, one frame
                    // sooner than in Unity.
                    default: waiting = () => true; return;
                }
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Each Step advances time by exactly 1/60 second times timeScale, not by the real time
        /// passed as in Unity.
        /// </summary>
        public const float frame = 1f / 60f;
        public static float timeScale { get; set; } = 1;
        public static float deltaTime => frame * timeScale;
        public static float unscaledDeltaTime => frame;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// Counts simulated frames, not the wall clock.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; internal set; }
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }
    public enum SystemLanguage { English = 10, Korean = 23 }
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Mouse0 = 323 }

    public static class Application
    {
        /// <summary>
        /// Defaults to Android and can be set, where Unity reports the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string identifier { get; set; } = "com.example.cakegame";
        public static int targetFrameRate { get; set; }
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested { get; internal set; }
        /// <summary>
        /// Comes from GAME_DATA_DIR or a temp folder and is created on each read, unlike Unity's
        /// per-app folder.
        /// </summary>
        public static string persistentDataPath { get { Directory.CreateDirectory(Engine.DataPath); return Engine.DataPath; } }
        public static void OpenURL(string url) => OpenedUrls.Add(url);
        /// <summary>
        /// Only raises QuitRequested; nothing stops, unlike a built Unity player.
        /// </summary>
        public static void Quit(int exitCode = 0) => QuitRequested = true;
    }

    public struct Resolution { public int width, height, refreshRate; }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
    }

    public static class Input
    {
        internal static readonly HashSet<string> nextButtons = new HashSet<string>(), buttons = new HashSet<string>();
        internal static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        internal static bool nextHeld, held, wasHeld;
        internal static Vector3 nextPointer, pointer;
        public static void PressButton(string name) => nextButtons.Add(name);
        public static void PressKey(KeyCode key) => nextKeys.Add(key);
        public static void SetPointer(Vector2 position, bool down) { nextPointer = position; nextHeld = down; }
        /// <summary>
        /// Any name is accepted; Unity throws for a button not set up in its input settings.
        /// </summary>
        public static bool GetButtonDown(string name) => buttons.Contains(name);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButton(int b) => b == 0 && held;
        public static bool GetMouseButtonUp(int b) => b == 0 && !held && wasHeld;
        public static Vector3 mousePosition => pointer;

        internal static void BeginFrame()
        {
            buttons.Clear(); buttons.UnionWith(nextButtons); nextButtons.Clear();
            keys.Clear(); keys.UnionWith(nextKeys); nextKeys.Clear();
            wasHeld = held; held = nextHeld; pointer = nextPointer;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;
        static string FilePath => System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                loadedFrom = FilePath;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var p in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
                        values[p.Key] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
                            : p.Value.TryGetInt32(out var i) ? i : (object)p.Value.GetSingle();
                return values;
            }
        }

        internal static void Forget() => values = null;
        /// <summary>
        /// Each Set writes the whole file at once; Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        static void Set(string key, object v) { Values[key] = v; Save(); }
        public static void SetInt(string key, int v) => Set(key, v);
        public static void SetFloat(string key, float v) => Set(key, v);
        public static void SetString(string key, string v) => Set(key, v);
        public static int GetInt(string key, int d = 0) => Values.TryGetValue(key, out var v) && !(v is string) ? Convert.ToInt32(v) : d;
        public static float GetFloat(string key, float d = 0) => Values.TryGetValue(key, out var v) && !(v is string) ? Convert.ToSingle(v) : d;
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public TextAsset(byte[] bytes) => this.bytes = bytes;
    }

    public static class Resources
    {
        public static string Root = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            var full = System.IO.Path.Combine(Root, path);
            var dir = System.IO.Path.GetDirectoryName(full);
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, System.IO.Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            // Missing sound is a blank placeholder.
            if (file == null) return typeof(T) == typeof(AudioClip) ? new AudioClip { name = System.IO.Path.GetFileName(path) } as T : null;
            if (typeof(T) == typeof(GameObject) || typeof(T).IsSubclassOf(typeof(Component)))
            {
                var go = Prefabs.Load(full, File.ReadAllText(file));
                return go as T ?? go.GetComponent<T>();
            }
            // Any T that a TextAsset is not, Sprite or AudioClip for example, gives null here even
            // when a file is found; Unity would load the asset.
            return new TextAsset(File.ReadAllBytes(file)) { name = System.IO.Path.GetFileName(path) } as T;
        }
    }

    public static class Debug
    {
        public static readonly List<string> Messages = new List<string>();
        static readonly bool echo = Environment.GetEnvironmentVariable("GAME_LOG") == "1";
        static void Add(string m) { Messages.Add(m); if (echo) Console.Error.WriteLine(m); }
        public static void Log(object m) => Add("" + m);
        public static void LogWarning(object m) => Add("" + m);
        public static void LogError(object m) => Add("" + m);
        public static void LogException(Exception e) { Messages.Add(e.ToString()); Console.Error.WriteLine(e); }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Only public fields are written: private [SerializeField] fields are left out and public
        /// [NonSerialized] ones kept, the reverse of Unity's JsonUtility in both cases.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers = { ti => { if (ti.Kind == JsonTypeInfoKind.Object) for (int i = ti.Properties.Count - 1; i >= 0; i--) if (ti.Properties[i].AttributeProvider is PropertyInfo) ti.Properties.RemoveAt(i); } }
            }
        };
        public static string ToJson(object o, bool pretty = false) => JsonSerializer.Serialize(o, o.GetType(), new JsonSerializerOptions(options) { WriteIndented = pretty });
        public static T FromJson<T>(string json) => (T)JsonSerializer.Deserialize(json, typeof(T), options);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public Type m_Type; public RequireComponent(Type t) => m_Type = t; }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string menuName, fileName; public int order; }

    // The host's side of the engine: frames, scenes, input and a clean slate between runs.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> behaviours = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<(float time, Action action)> timers = new List<(float, Action)>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<string> loadedScenes = new List<string>();
        internal static string currentScene;
        static int fillDepth;
        internal static bool making;
        public static string DataPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");
        public static IReadOnlyList<string> LoadedScenes => loadedScenes;
        public static void RegisterScene(string name, Action builder) => scenes[name] = builder;
        // A scene or prefab file's part: the components it adds have their unset references filled when they wake.
        public static void Build(Action build)
        {
            var wasMaking = making;
            making = true;
            try { build(); }
            finally { making = wasMaking; }
        }

        internal static void After(float seconds, Action a) => timers.Add((Time.time + seconds, a));

        public static void Reset()
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroy.Clear(); timers.Clear(); touching.Clear(); loadedScenes.Clear();
            currentScene = null;
            Time.time = Time.unscaledTime = 0; Time.frameCount = 0; Time.timeScale = 1;
            Input.nextButtons.Clear(); Input.nextKeys.Clear(); Input.nextHeld = false; Input.BeginFrame(); Input.BeginFrame();
            Debug.Messages.Clear(); Application.OpenedUrls.Clear(); Application.QuitRequested = false;
            PlayerPrefs.Forget();
        }

        public static void Step(int frames = 1)
        {
            for (int n = 0; n < frames; n++)
            {
                Time.frameCount++;
                Time.time += Time.deltaTime;
                Time.unscaledTime += Time.unscaledDeltaTime;
                Input.BeginFrame();
                Triggers();
                foreach (var c in Live()) if (!c.started) { c.started = true; var r = Send(c, "Start"); if (r is IEnumerator e) ((MonoBehaviour)c).StartCoroutine(e); }
                foreach (var c in Live()) if (c.started) Send(c, "Update");
                foreach (var t in timers.Where(t => Time.time >= t.time).ToList()) { timers.Remove(t); t.action(); }
                foreach (var c in coroutines.ToList()) c.Advance();
                coroutines.RemoveAll(c => c.done);
                foreach (var c in Live()) if (c.started) Send(c, "LateUpdate");
                while (pendingDestroy.Count > 0) { var o = pendingDestroy[0]; pendingDestroy.RemoveAt(0); DestroyNowSafe(o); }
            }
        }

        static void DestroyNowSafe(Object o) { if (o) o.DestroyNow(); }
        static IEnumerable<Behaviour> Live() => behaviours.OfType<Behaviour>().Where(b => !b.destroyed && b.enabledSelf && b.gameObject.activeInHierarchy).ToList();

        static void Triggers()
        {
            // A mesh collider meets nothing without a mesh to collide with; a trigger meets only a solid collider (two
            // triggers meet through a rigidbody, which nothing here has).
            var all = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !(c is MeshCollider m && !(m.sharedMesh && m.sharedMesh.vertexCount > 0))).ToList();
            var now = new HashSet<(Collider, Collider)>();
            // Overlapping boxes meet with no Rigidbody needed, where Unity sends trigger messages
            // only when one of the pair has one.
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if (all[i].isTrigger != all[j].isTrigger && all[i].gameObject != all[j].gameObject && all[i].bounds.Intersects(all[j].bounds))
                        now.Add((all[i], all[j]));
            // Only entering is reported; Unity also sends OnTriggerStay and OnTriggerExit.
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                foreach (var c in a.gameObject.components.ToList()) if (c is MonoBehaviour) Send(c, "OnTriggerEnter", b);
                foreach (var c in b.gameObject.components.ToList()) if (c is MonoBehaviour) Send(c, "OnTriggerEnter", a);
            }
            touching.Clear(); touching.UnionWith(now);
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            foreach (var c in g.components.ToList())
            {
                if (nowActive) Wake(c);
                else if (c is Behaviour b && b.onEnabled) { b.onEnabled = false; Send(c, "OnDisable"); }
            }
            foreach (Transform child in g.transform) if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
        }

        internal static void Wake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour) { behaviours.Add(c); Fill(c); }
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabledSelf && !b.onEnabled && !c.destroyed && c.gameObject.activeInHierarchy) { b.onEnabled = true; Send(c, "OnEnable"); }
        }

        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        internal static bool Serialized(FieldInfo f) => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        // Stands in for what a scene file would have assigned: unset serialized references get objects of their type.
        internal static void Fill(Component c)
        {
            if (fillDepth > 3 || !c.made || c.GetType().Assembly == typeof(Object).Assembly) return;
            fillDepth++;
            try
            {
                foreach (var f in Fields(c.GetType()).Where(Serialized))
                {
                    var v = f.GetValue(c);
                    if (v is Object o ? o : v != null) continue;
                    var t = f.FieldType;
                    object made = null;
                    if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                    {
                        var go = new GameObject(f.Name);
                        go.transform.SetParent(c.transform, false);
                        Build(() => made = t == typeof(GameObject) ? go : typeof(Transform).IsAssignableFrom(t) ? go.transform : go.GetComponent(t) ?? go.AddComponent(t));
                    }
                    else if (t.IsArray) made = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) made = Activator.CreateInstance(t);
                    else if (t.IsClass && !t.IsAbstract && t != typeof(string) && (t.Assembly == typeof(Object).Assembly || t.IsSerializable) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                        made = Activator.CreateInstance(t, true);
                    if (made != null) f.SetValue(c, made);
                }
            }
            finally { fillDepth--; }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static object Send(Component c, string message, params object[] args)
        {
            var key = (c.GetType(), message);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = c.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            if (m == null) return null;
            var wasMaking = making;
            making = false;
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            finally { making = wasMaking; }
        }

        internal static void UnloadScene(string name)
        {
            foreach (var g in objects.Where(g => g.transform.parent == null && g.sceneName == name).ToList()) g.DestroyNow();
            loadedScenes.Remove(name);
        }

        /// <summary>
        /// The scene is built during the call, where Unity completes a LoadScene in the next frame,
        /// and an unregistered name throws instead of Unity's logged error.
        /// </summary>
        internal static void LoadScene(string name, bool single)
        {
            if (single) foreach (var s in loadedScenes.ToList()) UnloadScene(s);
            if (!scenes.TryGetValue(name, out var build)) throw new ArgumentException("Scene '" + name + "' is not registered");
            var previous = currentScene;
            currentScene = name;
            loadedScenes.Remove(name);
            loadedScenes.Add(name);
            try { Build(build); }
            finally { if (!single) currentScene = previous ?? name; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) => Engine.LoadScene(name, mode == LoadSceneMode.Single);
    }
}
