// Stand-in for the Unity engine core (UnityEngine, UnityEngine.Events, UnityEngine.SceneManagement,
// UnityEngine.Serialization). Not the engine: a plain object model with the engine's lifecycle, a frame
// loop on simulated time, resources read from files and input set by the host. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>The host's side of the stand-in: reset, frames, input, and what the run reported.</summary>
    public static class Engine
    {
        public const float Step = 1f / 30f;
        public static int ExceptionCount { get; private set; }
        public static bool QuitRequested { get; internal set; }
        /// <summary>Things the engine would show outside the game window (opened addresses, quit).</summary>
        public static readonly List<string> Notices = new List<string>();

        internal static readonly HashSet<Object> objects = new HashSet<Object>();
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();
        internal static Vector3 mouse;
        internal static double now;
        internal static int frameCount;
        static Action<string> sceneBuilder;
        internal static string pendingScene;
        static StreamWriter log;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Ends the previous run and starts an empty one; scenes are built by sceneBuilder.</summary>
        public static void Reset(string dataPath, string persistentDataPath, string version, Action<string> buildScene)
        {
            foreach (var go in Roots().ToList()) Object.Destroy(go);
            ProcessDestroys();
            foreach (var o in objects) o.destroyed = true;
            objects.Clear(); gameObjects.Clear(); behaviours.Clear(); invokes.Clear(); coroutines.Clear(); pendingDestroy.Clear();
            Video.VideoPlayer.players.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            Resources.cache.Clear();
            pressed.Clear(); down.Clear(); Notices.Clear();
            mouse = default; now = 0; frameCount = 0; pendingScene = null;
            ExceptionCount = 0; QuitRequested = false; Application.quitting = false;
            Application.dataPath = dataPath; Application.persistentDataPath = persistentDataPath; Application.version = version;
            sceneBuilder = buildScene;
            log?.Dispose();
            Directory.CreateDirectory(persistentDataPath);
            log = new StreamWriter(Path.Combine(persistentDataPath, "Player.log"), false) { AutoFlush = true };
        }

        /// <summary>One frame: Start, Update, due Invokes, coroutines, videos, tweens, destroys, scene load.</summary>
        public static void Frame()
        {
            frameCount++;
            now += Step;
            Time.deltaTime = Step;
            down.Clear(); down.UnionWith(pressed); pressed.Clear();
            foreach (var mb in behaviours.ToArray())
                if (mb.live && !mb.started && !mb.destroyed) { mb.started = true; Send(mb, "Start"); }
            foreach (var mb in behaviours.ToArray())
                if (mb.live && mb.started && mb.enabled && !mb.destroyed) Send(mb, "Update");
            foreach (var inv in invokes.Where(i => i.due <= now + 1e-6).ToList())
            {
                invokes.Remove(inv);
                if (!inv.owner.destroyed) Send(inv.owner, inv.method);
            }
            foreach (var co in coroutines.ToArray())
            {
                bool more = false;
                if (!co.owner.destroyed && co.owner.live) Call(() => more = co.routine.MoveNext());
                if (!more) coroutines.Remove(co);
            }
            Video.VideoPlayer.Tick();
            DG.Tweening.DOTween.Tick(Step);
            ProcessDestroys();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (var go in Roots().Where(g => !g.dontDestroy).ToList()) Object.Destroy(go);
                ProcessDestroys();
                Call(() => sceneBuilder(scene));
            }
            down.Clear();
        }

        public static void PressKey(string name) => pressed.Add(CheckKey(name));
        public static void MoveMouse() => mouse += new Vector3(1, 1, 0);

        /// <summary>Runs an action as the engine runs a message or a click: an exception is logged, not thrown.</summary>
        public static void Call(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogException(e);
            }
        }

        public static IEnumerable<GameObject> Roots() => gameObjects.Where(g => !g.destroyed && g.transform.parentT == null);

        public static string PathOf(GameObject go) =>
            go.transform.parentT == null ? go.name : PathOf(go.transform.parentT.gameObject) + "/" + go.name;

        internal static void WriteLog(string kind, object message)
        {
            log?.WriteLine($"[{now:0.000}] {kind}{message}");
        }

        internal static void CountException(Exception e)
        {
            ExceptionCount++;
            WriteLog("Exception: ", e);
            Console.Error.WriteLine(e);
        }

        internal static string CheckKey(string name)
        {
            string key = name?.ToLowerInvariant() ?? "";
            bool known = key.Length == 1 && (char.IsAsciiLetterLower(key[0]) || char.IsAsciiDigit(key[0]))
                || new[] { "space", "escape", "left", "right", "up", "down", "return", "tab", "backspace" }.Contains(key)
                || key.Length > 1 && key[0] == 'f' && int.TryParse(key.Substring(1), out int n) && n >= 1 && n <= 12;
            if (!known) throw new ArgumentException($"Input Key named: {name} is unknown");
            return key;
        }

        internal static MethodInfo FindMethod(Type type, string name, Type[] args = null)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                var m = t.GetMethod(name, Declared, null, args ?? Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        internal static void Send(Object target, string message)
        {
            var key = (target.GetType(), message);
            if (!messages.TryGetValue(key, out var method)) messages[key] = method = FindMethod(target.GetType(), message);
            if (method != null) Call(() => method.Invoke(target, null));
        }

        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
                if (mb.enabled && !mb.live && go.activeInHierarchy) { mb.live = true; Send(mb, "OnEnable"); }
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.live) { mb.live = false; Send(mb, "OnDisable"); }
            foreach (var child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                var o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (o.destroyed) continue;
                if (o is GameObject go)
                {
                    Deactivate(go);
                    foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true))
                        if (mb.awoken) Send(mb, "OnDestroy");
                    go.transform.parentT?.children.Remove(go.transform);
                    Kill(go);
                }
                else if (o is Component c)
                {
                    if (c is MonoBehaviour mb)
                    {
                        if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
                        if (mb.awoken) Send(mb, "OnDestroy");
                    }
                    c.gameObject.components.Remove(c);
                    Forget(c);
                }
                else Forget(o);
            }
        }

        static void Kill(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) Kill(child.gameObject);
            foreach (var c in go.components) Forget(c);
            Forget(go);
        }

        static void Forget(Object o)
        {
            o.destroyed = true;
            objects.Remove(o);
            if (o is MonoBehaviour mb) behaviours.Remove(mb);
            if (o is GameObject go) gameObjects.Remove(go);
        }

        internal static Component CreateComponent(Type type) => (Component)Activator.CreateInstance(type, true);

        // ---- Instantiate: copy the hierarchy, then its serialized fields, remapping inner references ----

        internal static Object Clone(Object original, Transform parent)
        {
            var source = original is Component oc ? oc.gameObject : original as GameObject;
            if (source == null) throw new ArgumentException("Instantiate needs a GameObject or a Component");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = CloneTree(source, null, map);
            bool active = copy.m_Active;
            copy.m_Active = false;
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            copy.transform.SetParent(parent, false);
            copy.m_Active = active;
            if (copy.activeInHierarchy) Activate(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { m_Active = source.m_Active };
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null) { go.transform.parentT = parent; parent.children.Add(go.transform); }
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var clone = CreateComponent(c.GetType());
                go.Attach(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (var t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Declared))
                    if (IsSerialized(f)) f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType);

        static bool IsSerializable(Type t)
        {
            if (t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
            return t.IsSerializable && !t.IsInterface && !t.IsAbstract;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var type = value.GetType();
            if (value is IList list)
            {
                var items = list.Cast<object>().Select(x => CopyValue(x, map)).ToList();
                if (type.IsArray)
                {
                    var array = Array.CreateInstance(type.GetElementType(), items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    return array;
                }
                var copyList = (IList)Activator.CreateInstance(type);
                foreach (var x in items) copyList.Add(x);
                return copyList;
            }
            var copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return copy;
        }

        // ---- WebM: length = Segment/Info/Duration x TimecodeScale ----

        internal static double ReadWebmLength(string path)
        {
            using var f = File.OpenRead(path);
            double scale = 1e6, duration = 0;
            while (f.Position < f.Length)
            {
                long id = ReadVint(f, true), size = ReadVint(f, false);
                if (id == 0x18538067 || id == 0x1549A966) continue; // Segment, Info: go inside
                if (id == 0x1F43B675 || size < 0) break;             // Cluster: the header is over
                var data = new byte[size];
                f.ReadExactly(data);
                if (id == 0x2AD7B1) scale = data.Aggregate(0L, (a, b) => a << 8 | b);
                if (id == 0x4489)
                {
                    Array.Reverse(data);
                    duration = size == 4 ? BitConverter.ToSingle(data) : BitConverter.ToDouble(data);
                }
            }
            return duration * scale / 1e9;
        }

        static long ReadVint(Stream s, bool keepMarker)
        {
            int first = s.ReadByte();
            if (first <= 0) return -1;
            int length = 1;
            while ((first & (0x80 >> (length - 1))) == 0) length++;
            long value = keepMarker ? first : first & (0xFF >> length);
            bool allOnes = value == (0xFF >> length);
            for (int i = 1; i < length; i++)
            {
                int b = s.ReadByte();
                allOnes &= b == 0xFF;
                value = value << 8 | (uint)b;
            }
            return !keepMarker && allOnes ? -1 : value;
        }
    }

    public class Object
    {
        internal bool destroyed;
        private string m_Name = "";

        public Object() { Engine.objects.Add(this); }

        public virtual string name { get => m_Name; set => m_Name = value; }

        /// <summary>As in the engine, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static T Instantiate<T>(T original, Transform parent = null) where T : Object => (T)Engine.Clone(original, parent);

        /// <summary>Deferred to the end of the frame: OnDisable, OnDestroy, then gone.</summary>
        public static void Destroy(Object obj)
        {
            if (obj && !Engine.pendingDestroy.Contains(obj)) Engine.pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null) go.dontDestroy = true;
        }

        public override string ToString() => $"{name} ({GetType().Name})";
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true, dontDestroy;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.gameObjects.Add(this);
            transform = new RectTransform();
            Attach(transform);
            foreach (var type in components) AddComponent(type);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => !destroyed && m_Active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (activeInHierarchy == was) return;
            if (value) Engine.Activate(this); else Engine.Deactivate(this);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = Engine.CreateComponent(type);
            Attach(c);
            if (activeInHierarchy) Engine.Activate(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        /// <summary>Searches this object, then its children depth first; inactive children only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            found.AddRange(go.components.OfType<T>());
            foreach (var child in go.transform.children)
                if (includeInactive || child.gameObject.m_Active) Collect(child.gameObject, includeInactive, found);
        }

        /// <summary>Active objects only, by name or by path from the root.</summary>
        public static GameObject Find(string name) =>
            Engine.gameObjects.FirstOrDefault(g => g.activeInHierarchy && (g.name == name || Engine.PathOf(g) == name.TrimStart('/')));
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Transform parent => parentT;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            bool was = gameObject.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = parent;
            parent?.children.Add(this);
            bool now = gameObject.activeInHierarchy;
            if (now != was) { if (now) Engine.Activate(gameObject); else Engine.Deactivate(gameObject); }
        }

        /// <summary>Direct children by name, or a path of names; inactive children too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        [SerializeField] private Vector2 m_SizeDelta, m_AnchorMin, m_AnchorMax, m_AnchoredPosition, m_Pivot;
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 anchoredPosition { get => m_AnchoredPosition; set => m_AnchoredPosition = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        public Rect rect => new Rect(0, 0, m_SizeDelta.x, m_SizeDelta.y);

        public void SetSizeWithCurrentAnchors(Axis axis, float size) =>
            m_SizeDelta = axis == Axis.Horizontal ? new Vector2(size, m_SizeDelta.y) : new Vector2(m_SizeDelta.x, size);
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        public MonoBehaviour() { Engine.behaviours.Add(this); }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.now + time));

        /// <summary>Runs the routine to its first yield at once; each later step runs once a frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            bool more = false;
            Engine.Call(() => more = routine.MoveNext());
            if (more) Engine.coroutines.Add(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    /// <summary>Reads &lt;dataPath&gt;/Resources: .json assets (typed by "$type") and .png images.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        static Object Load(string path, Type type)
        {
            string file = Path.Combine(Application.dataPath, "Resources", path), key = path + "|" + (type == typeof(Sprite));
            if (cache.TryGetValue(key, out var cached)) return cached;
            Object asset = null;
            if (File.Exists(file + ".json"))
            {
                string json = File.ReadAllText(file + ".json");
                string typeName = (string)JObject.Parse(json)["$type"];
                var assetType = typeName == null ? type : AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
                var so = ScriptableObject.CreateInstance(assetType);
                JsonConvert.PopulateObject(json, so);
                asset = so;
            }
            else if (File.Exists(file + ".png"))
            {
                var header = new byte[24];
                using (var f = File.OpenRead(file + ".png")) f.ReadExactly(header);
                int BigEndian(int at) => header[at] << 24 | header[at + 1] << 16 | header[at + 2] << 8 | header[at + 3];
                var texture = new Texture2D(BigEndian(16), BigEndian(20));
                asset = type == typeof(Sprite) ? Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)) : texture;
                texture.name = Path.GetFileName(path);
            }
            if (asset == null) return null;
            asset.name = Path.GetFileName(path);
            return cache[key] = asset;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Engine.objects.OfType<T>().Where(o => !o.destroyed).ToArray();

        public static T GetBuiltinResource<T>(string path) where T : Object
        {
            if (!cache.TryGetValue("builtin|" + path, out var asset))
                cache["builtin|" + path] = asset = new Font(Path.GetFileNameWithoutExtension(path));
            return (T)asset;
        }
    }

    public static class Application
    {
        internal static bool quitting;
        public static string dataPath { get; internal set; }
        public static string persistentDataPath { get; internal set; }
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string version { get; internal set; }

        /// <summary>Raises OnApplicationQuit once and asks the host to stop.</summary>
        public static void Quit()
        {
            if (!quitting)
            {
                quitting = true;
                foreach (var mb in Engine.behaviours.ToArray()) Engine.Send(mb, "OnApplicationQuit");
                Engine.Notices.Add("quit");
            }
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url) => Engine.Notices.Add("open " + url);
    }

    public static class Time
    {
        public static float time => (float)Engine.now;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { None, Space, Escape, LeftArrow, RightArrow, Q, K, F5 }

    public static class Input
    {
        public static Vector3 mousePosition => Engine.mouse;
        /// <summary>The console host never holds a mouse button.</summary>
        public static bool GetMouseButton(int button) => false;
        public static bool GetKeyDown(string name) => Engine.down.Contains(Engine.CheckKey(name));

        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key switch
        {
            KeyCode.LeftArrow => "left",
            KeyCode.RightArrow => "right",
            _ => key.ToString().ToLowerInvariant(),
        });
    }

    /// <summary>Writes to Player.log in the persistent data folder; exceptions also to standard error.</summary>
    public static class Debug
    {
        public static void Log(object message) => Engine.WriteLog("", message);
        public static void LogError(object message) => Engine.WriteLog("Error: ", message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogException(Exception exception) => Engine.CountException(exception);
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public static int Min(int a, int b) => Math.Min(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    [Serializable]
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    [Serializable]
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    }

    [Serializable]
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color red => new Color(1, 0, 0);
        public static Color cyan => new Color(0, 1, 1);
        public static Color clear => new Color(0, 0, 0, 0);
    }

    [Serializable]
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }
    public enum CursorLockMode { None, Locked, Confined }
    public enum TextureFormat { ARGB32 }
    public enum RenderTextureFormat { ARGB32 }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    // ---- plain holders for what rendering and sound would use ----

    /// <summary>Thrown when a destroyed object is used.</summary>
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
        public bool Create() => true;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader) { }
        public Texture mainTexture { get; set; }
        public bool SetPass(int pass) => true;
        public void SetFloat(string name, float value) { }
        public void SetFloat(int nameID, float value) { }
        public void SetColor(string name, Color value) { }
        public void EnableKeyword(string keyword) { }
    }

    public static class Graphics
    {
        public static void SetRenderTarget(RenderTexture rt) => RenderTexture.active = rt;
    }

    public static class GL
    {
        public const int QUADS = 7;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void TexCoord2(float x, float y) { }
        public static void Vertex3(float x, float y, float z) { }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
    }

    /// <summary>Makes no sound; keeps its settings and the last clip played.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public AudioClip lastPlayed { get; private set; }
        public void Play() => lastPlayed = clip;
        public void PlayOneShot(AudioClip clip) => lastPlayed = clip;
    }

    public class Canvas : Behaviour { }
    public class CanvasRenderer : Component { }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame every root object but DontDestroyOnLoad ones goes, then the scene is built.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A call set in the scene, as the inspector holds it: target object, method, optional int.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public bool hasIntArgument;
        public int intArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        private protected readonly List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners() => listeners.Clear();

        private protected void InvokePersistent()
        {
            foreach (var call in m_PersistentCalls.ToArray())
            {
                if (!call.target) continue;
                var method = Engine.FindMethod(call.target.GetType(), call.methodName, call.hasIntArgument ? new[] { typeof(int) } : null);
                try { method.Invoke(call.target, call.hasIntArgument ? new object[] { call.intArgument } : null); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
        }
    }
}
