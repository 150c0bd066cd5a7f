// Stand-in for the Unity engine's values and services (UnityEngine): vectors, rotations, time,
// input, application, saved prefs, logging, renderer, audio, animation and plain box physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        /// <summary>Unity's order: around z, then x, then y.</summary>
        public static Quaternion Euler(float ex, float ey, float ez)
        {
            Func<float, double> half = a => a * Math.PI / 360.0;
            var qx = new Quaternion((float)Math.Sin(half(ex)), 0, 0, (float)Math.Cos(half(ex)));
            var qy = new Quaternion(0, (float)Math.Sin(half(ey)), 0, (float)Math.Cos(half(ey)));
            var qz = new Quaternion(0, 0, (float)Math.Sin(half(ez)), (float)Math.Cos(half(ez)));
            return qy * qx * qz;
        }
        public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }
        public Vector3 eulerAngles
        {
            get
            {
                double m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
                double m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
                Func<double, float> deg = r => { double d = r * 180.0 / Math.PI % 360.0; if (d < 0) d += 360.0; return (float)(d >= 359.99995 ? 0 : d); };
                return new Vector3(deg(Math.Asin(Math.Max(-1, Math.Min(1, -m12)))), deg(Math.Atan2(m02, m22)), deg(Math.Atan2(m10, m11)));
            }
        }
        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
            var q = new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t, a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t);
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public static class Mathf
    {
        public static float Abs(float v) { return Math.Abs(v); }
        public static float Clamp01(float v) { return v < 0 ? 0 : v > 1 ? 1 : v; }
        public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public const float Rad2Deg = (float)(180.0 / Math.PI);
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float DeltaAngle(float current, float target)
        {
            float delta = (target - current) % 360f;
            return delta > 180f ? delta - 360f : delta < -180f ? delta + 360f : delta;
        }
        public static float MoveTowards(float current, float target, float maxDelta)
        {
            return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        }
        public static float MoveTowardsAngle(float current, float target, float maxDelta)
        {
            float delta = DeltaAngle(current, target);
            return Math.Abs(delta) <= maxDelta ? current + delta : current + Math.Sign(delta) * maxDelta;
        }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 1, so every run draws the same numbers; Unity seeds from a varying value at
        /// startup.
        /// </summary>
        static System.Random random = new System.Random(1);
        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        /// <summary>
        /// Max is never returned here, while Unity's float Range can return it.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)timeAsDouble; } }
        public static double timeAsDouble { get; private set; }
        public static int frameCount { get; private set; }
        internal static void Reset() { deltaTime = 0; timeAsDouble = 0; frameCount = 0; }
        internal static void Advance(float dt) { deltaTime = dt; timeAsDouble += dt; frameCount++; }
    }

    public static class Input
    {
        /// <summary>Set by the host: the device tilt.</summary>
        public static Vector3 acceleration { get; set; }
        /// <summary>Set by the host: the pointer on the screen and whether it is pressed.</summary>
        public static Vector3 mousePosition { get; set; }
        public static bool pointerDown;
        /// <summary>
        /// The button number is ignored, so every button reads the one pointer flag; Unity tracks
        /// each button separately.
        /// </summary>
        public static bool GetMouseButton(int button) { return pointerDown; }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static void LoadLevel(int index) { EngineLoop.RequestLoad(index); }
        public static AsyncOperation LoadLevelAsync(int index) { return EngineLoop.RequestLoad(index); }
        public static void OpenURL(string url) { Console.WriteLine("open URL " + url); }
        public static void Quit() { EngineLoop.quitRequested = true; Console.WriteLine("application quits"); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory only and are lost on exit; Unity writes them to disk.
        /// </summary>
        static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
        /// <summary>Every saved key and value, for the host's print.</summary>
        public static IEnumerable<KeyValuePair<string, object>> All { get { return values; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Road", "Passenger" };
        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
    }

    public enum WrapMode { Once = 1, Loop = 2 }
    public enum RenderMode { ScreenSpaceOverlay, WorldSpace }

    public class Texture : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Material : Object
    {
        public Vector2 mainTextureOffset;
        /// <summary>
        /// Does nothing here; Unity assigns the texture to the property.
        /// </summary>
        public void SetTexture(string property, Texture texture) { }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool mute, loop;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot) { lastOneShot = oneShot; }
    }

    public class Animation : Behaviour
    {
        public WrapMode wrapMode;
        public string playing { get; private set; }
        public bool isPlaying { get { return playing != null; } }
        /// <summary>
        /// Always returns true and never ends by itself, so isPlaying stays true until Stop; Unity
        /// returns false for an unknown clip and stops a Once clip at its end.
        /// </summary>
        public bool Play() { playing = "default"; return true; }
        public bool Play(string animation) { playing = animation; return true; }
        public void Stop() { playing = null; }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1f;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class WheelCollider : Collider { }

    public class Collision
    {
        public GameObject gameObject;
    }

    /// <summary>Plain physics: world-space boxes; triggers enter and exit, solids touching a body collide.</summary>
    public static class Physics
    {
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        internal static void Reset() { touching.Clear(); }

        /// <summary>
        /// Rotated boxes become their world axis-aligned bounds, so they overlap sooner than under
        /// Unity's oriented test.
        /// </summary>
        static (Vector3 min, Vector3 max) Bounds(BoxCollider c)
        {
            var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            var max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (int i = 0; i < 8; i++)
            {
                var corner = c.center + Vector3.Scale(c.size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                var p = c.transform.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
            return (min, max);
        }

        internal static void Step()
        {
            var all = EngineLoop.Objects
                .SelectMany(g => g.comps).OfType<BoxCollider>().ToList();
            var bounds = all.ToDictionary(c => c, Bounds);
            var bodies = all.ToDictionary(c => c, c => c.attachedRigidbody);
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            foreach (var a in all.Where(c => bodies[c] != null))
                foreach (var b in all)
                {
                    if (a == b || bodies[a] == bodies[b] || (bodies[b] != null && now.Contains((b, a)))) continue;
                    var (amin, amax) = bounds[a];
                    var (bmin, bmax) = bounds[b];
                    if (amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z)
                        now.Add((a, b));
                }
            // Only enter and trigger-exit messages are sent; Unity also sends Stay messages and
            // OnCollisionExit.
            foreach (var (a, b) in now.Where(p => !touching.Contains(p) && !touching.Contains((p.Item2, p.Item1))).ToList())
            {
                if (a.IsDead || b.IsDead) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    EngineLoop.SendToAll(a.gameObject, "OnTriggerEnter", b);
                    EngineLoop.SendToAll(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    EngineLoop.SendToAll(a.gameObject, "OnCollisionEnter", new Collision { gameObject = (bodies[b]?.gameObject) ?? b.gameObject });
                    EngineLoop.SendToAll(b.gameObject, "OnCollisionEnter", new Collision { gameObject = bodies[a].gameObject });
                }
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && !now.Contains((p.Item2, p.Item1))).ToList())
            {
                if (a.IsDead || b.IsDead || !(a.isTrigger || b.isTrigger)) continue;
                if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                EngineLoop.SendToAll(a.gameObject, "OnTriggerExit", b);
                EngineLoop.SendToAll(b.gameObject, "OnTriggerExit", a);
            }
            touching = now;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }
    public enum LoadSceneMode { Single }
    public static class SceneManager
    {
        public static UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (var l in listeners.ToList()) EngineLoop.Guard(() => l()); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg) { foreach (var l in listeners.ToList()) EngineLoop.Guard(() => l(arg)); }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks its object straight toward the destination at its speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 1f;
        public float stoppingDistance = 0.1f;
        Vector3? destination;
        public bool SetDestination(Vector3 target) { destination = target; return true; }
        void Update()
        {
            if (destination == null || speed <= 0) return;
            Vector3 to = destination.Value - transform.position;
            to.y = 0;
            float step = speed * Time.deltaTime, left = to.magnitude;
            if (left <= stoppingDistance) return;
            transform.position += to * (Math.Min(step, left) / left);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }
    public class Text : Graphic
    {
        public string text = "";
    }
    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEngine.Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
    /// <summary>A slider over Unity's default range, 0 to 1; each change is reported.</summary>
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEngine.Events.UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float current;
        public float value
        {
            get { return current; }
            set { value = Mathf.Clamp01(value); if (current == value) return; current = value; onValueChanged.Invoke(value); }
        }
    }
}
