// Stand-in for the Unity engine (UnityEngine): the types and members that the game's scripts call,
// and EngineLoop, a frame loop that runs the objects of a scene as the engine would
// (Awake, Start, FixedUpdate with physics, Update, Invoke, coroutines). Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        // Unity's null: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        internal virtual void OnDestroy() { destroyed = true; }
        /// <summary>
        /// The object is destroyed at once, not at the end of the current frame as in Unity, and no
        /// script's own OnDestroy message is ever called.
        /// </summary>
        public static void Destroy(Object o) { if (Alive(o)) o.OnDestroy(); }

        public static GameObject Instantiate(GameObject original)
        {
            var copy = new GameObject(original.name + "(Clone)") { activeSelf = original.activeSelf };
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            // Only the object's own components are copied, each shallowly, so reference-type
            // fields stay shared with the original and children are not cloned; Unity copies the
            // whole hierarchy and deep-copies serialized fields.
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour m) { m.awoken = false; m.started = false; }
                copy.components.Add(clone);
            }
            EngineLoop.Awake(copy);
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var active = EngineLoop.objects.Where(o => o.activeInHierarchy);
            return active.OfType<T>().Concat(active.SelectMany(o => o.components).OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public override string name { get; set; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            EngineLoop.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            // Activating does not call Awake at once: a behaviour that was never woken gets its
            // Awake at the start of the next Frame, whereas Unity calls it during SetActive(true).
            activeSelf = value;
            if (!value) EngineLoop.coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy && c.Stop());
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            EngineLoop.Awake(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            var own = GetComponent<T>();
            return own != null ? own : transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        /// <summary>
        /// This matches the whole name only, whereas Unity's Find also accepts a hierarchy path
        /// with slashes.
        /// </summary>
        public static GameObject Find(string name) => EngineLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        internal override void OnDestroy()
        {
            base.OnDestroy();
            EngineLoop.objects.Remove(this);
            SetActive(false);
            foreach (var c in components.ToList()) c.OnDestroy();
            foreach (var child in transform.children.ToList()) Destroy(child.gameObject);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        internal override void OnDestroy()
        {
            base.OnDestroy();
            gameObject.components.Remove(this);
            EngineLoop.coroutines.RemoveAll(c => c.owner == (object)this && c.Stop());
            EngineLoop.invokes.RemoveAll(i => i.owner == (object)this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine };
            EngineLoop.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines() => EngineLoop.coroutines.RemoveAll(c => c.owner == this && c.Stop());

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = repeatRate });

        public void CancelInvoke() => EngineLoop.invokes.RemoveAll(i => i.owner == this);
    }

    public class Transform : Component
    {
        Transform _parent;
        internal List<Transform> children = new List<Transform>();
        /// <summary>
        /// Each object keeps its own position, so a child does not move with its parent as a Unity
        /// world position would.
        /// </summary>
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform parent
        {
            get => _parent;
            set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); }
        }
    }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitUntil
    {
        internal Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        object wait;
        double resumeAt;
        int steppedFrame;

        internal bool Stop() => done = true;

        internal bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || steppedFrame == Time.frameCount) return false;
            switch (wait)
            {
                case WaitForSeconds _: return Time.time >= resumeAt;
                case WaitUntil u: return u.predicate();
                case Coroutine c: return c.done;
                default: return true;
            }
        }

        internal void Step()
        {
            steppedFrame = Time.frameCount;
            bool more = EngineLoop.Guard(() => routine.MoveNext(), false);
            if (done) return;
            if (!more) { done = true; EngineLoop.coroutines.Remove(this); return; }
            wait = routine.Current;
            if (wait is WaitForSeconds w) resumeAt = Time.time + w.seconds;
        }
    }

    /// <summary>The host's side of the engine: it runs frames over every object made so far.</summary>
    public static class EngineLoop
    {
        internal class Invocation { internal MonoBehaviour owner; internal string method; internal double at; internal float repeat; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        static double fixedTime;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static T Guard<T>(Func<T> call, T failed)
        {
            try { return call(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); return failed; }
        }

        static MethodInfo Method(MonoBehaviour b, string name)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            return m;
        }

        internal static void Call(MonoBehaviour b, string name)
        {
            var m = Method(b, name);
            // A Start that returns IEnumerator runs as a coroutine, as in the engine.
            if (m != null && Guard(() => m.Invoke(b, null), null) is IEnumerator routine) b.StartCoroutine(routine);
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        static bool Live(MonoBehaviour b) => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

        internal static void Awake(GameObject o)
        {
            if (!o.activeInHierarchy) return;
            foreach (var b in o.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        /// <summary>Runs one frame of dt seconds of real time.</summary>
        public static void Frame(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            foreach (var o in objects.ToList()) Awake(o);
            List<MonoBehaviour> pending;
            while ((pending = Behaviours().Where(b => b.enabled && !b.started).ToList()).Count > 0)
                foreach (var b in pending) { b.started = true; Call(b, "Start"); }

            fixedTime += dt * Time.timeScale;
            Time.deltaTime = Time.fixedDeltaTime;
            for (; fixedTime >= Time.fixedDeltaTime - 1e-6; fixedTime -= Time.fixedDeltaTime)
            {
                foreach (var b in Behaviours()) if (Live(b)) Call(b, "FixedUpdate");
                foreach (var r in Object.FindObjectsOfType<Rigidbody>()) r.Step(Time.fixedDeltaTime);
            }

            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in Behaviours()) if (Live(b)) Call(b, "Update");

            foreach (var i in invokes.Where(i => i.at <= Time.time).OrderBy(i => i.at).ToList())
            {
                if (!invokes.Contains(i)) continue;
                if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
                var m = Method(i.owner, i.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Guard(() => m.Invoke(i.owner, null), null);
            }
            foreach (var end in new[] { false, true })
                foreach (var c in coroutines.ToList())
                    if (!c.done && c.Ready(end)) c.Step();
            Input.Clear();
        }

        /// <summary>Runs frames at fps for the given seconds of real time.</summary>
        public static void Run(float seconds, int fps = 60)
        {
            for (int i = 0, n = (int)Math.Round(seconds * fps); i < n; i++) Frame(1f / fps);
        }

        /// <summary>Destroys every object and resets time, input, Invokes and coroutines, as a scene unload would.</summary>
        public static void Unload()
        {
            foreach (var o in objects.ToList()) Object.Destroy(o);
            coroutines.Clear();
            invokes.Clear();
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            fixedTime = 0;
            Input.Clear();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// This is fixed at 0.02 and cannot be set, unlike Unity's fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { Space, Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<int> buttons = new HashSet<int>();
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttons.Contains(button);
        /// <summary>Stand-in: the key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) => keys.Add(key);
        /// <summary>Stand-in: the button (or a touch, for 0) is down during the next frame.</summary>
        public static void PressMouseButton(int button) => buttons.Add(button);
        internal static void Clear() { keys.Clear(); buttons.Clear(); }
    }

    public enum ForceMode { Force, Acceleration }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public class Rigidbody : Component
    {
        Vector3 acceleration;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool useGravity { get; set; } = true;

        // The mass is 1, so a force and an acceleration move the body alike.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => acceleration += force;

        internal void Step(float dt)
        {
            // This is a plain Euler step with mass 1 and no collisions; angularVelocity is stored
            // but never applied, unlike Unity's physics.
            velocity += (useGravity ? acceleration + Physics.gravity : acceleration) * dt;
            acceleration = Vector3.zero;
            transform.position += velocity * dt;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            var text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Raise(text, type);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception e) => Write(LogType.Exception, e);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// The stack trace passed to listeners is always empty here, whereas Unity passes the trace
        /// of the logging call.
        /// </summary>
        internal static void Raise(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);
        /// <summary>Settable here: the host says whether the device is online.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        // No browser here: the URL is written to the log.
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Built from the machine name, so every run on one host gets the same value, unlike
        /// Unity's hardware-based identifier.
        /// </summary>
        public static string deviceUniqueIdentifier => "device-" + Environment.MachineName;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
        // Kept in memory for the life of the process.
        public static void Save() { }
    }

    public enum ShadowResolution { Low, Medium, High, VeryHigh }

    public static class QualitySettings
    {
        static int level = 5;
        public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.High;
        public static int GetQualityLevel() => level;
        /// <summary>Six levels, 0 to 5; other indexes are ignored.</summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { if (index >= 0 && index <= 5) level = index; }
    }

    public enum LightShadows { None, Hard, Soft }
    public class Light : Behaviour { public LightShadows shadows = LightShadows.Soft; }
    /// <summary>
    /// This returns the first Camera found whatever its tag, whereas Unity returns the first
    /// enabled camera tagged MainCamera.
    /// </summary>
    public class Camera : Behaviour { public static Camera main => Object.FindObjectOfType<Camera>(); }
    public class RectTransform : Component { public Rect rect; }
    public class TextMesh : Component { public string text; public Color color = Color.white; }
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        // Plays nothing: the clip is named in the log.
        public void PlayOneShot(AudioClip clip) => Debug.Log("Sound: " + clip?.name);
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Color GetColor(string property) => colors.TryGetValue(property, out var c) ? c : default;
        public void SetColor(string property, Color value) => colors[property] = value;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
    }

    public class MeshRenderer : Component { public Material[] materials; }

    public class Texture2D : Object
    {
        readonly Color[] pixels;
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        /// <summary>
        /// A coordinate outside the texture throws or writes the wrong pixel here, whereas Unity
        /// clamps or repeats it according to the texture's wrap mode; GetPixel behaves the same
        /// way.
        /// </summary>
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
        public Color GetPixel(int x, int y) => pixels[y * width + x];
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot };
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }

    public static class Mathf
    {
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Clamp01(float v) => Math.Clamp(v, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => default;
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => default;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        /// <summary>
        /// Components are compared exactly here, whereas Unity's Vector4 equality treats vectors
        /// that are very close as equal.
        /// </summary>
        public static bool operator ==(Vector4 a, Vector4 b) => a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w;
        public static bool operator !=(Vector4 a, Vector4 b) => !(a == b);
        public override string ToString() => $"({x}, {y}, {z}, {w})";
    }

    public struct Quaternion
    {
        /// <summary>
        /// Rotation is kept only as the Euler angles given, with no normalisation or composition,
        /// whereas Unity stores a unit quaternion, so eulerAngles read back there may differ from
        /// those set.
        /// </summary>
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color Lerp(Color x, Color y, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
        // Equal when the squared distance is below 1e-10, as the engine compares colours.
        public static bool operator ==(Color x, Color y) =>
            (x.r - y.r) * (x.r - y.r) + (x.g - y.g) * (x.g - y.g) + (x.b - y.b) * (x.b - y.b) + (x.a - y.a) * (x.a - y.a) < 1e-10f;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }
}
