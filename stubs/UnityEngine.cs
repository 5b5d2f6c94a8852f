// Stand-in for the Unity engine: UnityEngine with its SceneManagement, Events, Audio, Serialization
// and Assertions.Must namespaces. It is not the engine; it is a plain frame loop, scene list, 2D
// physics, animator and audio mixer, enough for the game's scripts to run outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored in this stub, so AddComponent adds only the component asked for,
        /// while Unity also adds the components that RequireComponent names.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    #region Values

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 right => new Vector2(1, 0);

        internal float magnitude => MathF.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public void Normalize()
        {
            this = normalized;
        }

        internal static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;

        public static float Angle(Vector2 from, Vector2 to)
        {
            float d = Mathf.Clamp(Dot(from.normalized, to.normalized), -1, 1);
            return MathF.Acos(d) * Mathf.Rad2Deg;
        }

        public static float SignedAngle(Vector2 from, Vector2 to)
        {
            float sign = from.x * to.y - from.y * to.x < 0 ? -1 : 1;
            return Angle(from, to) * sign;
        }

        public static Vector2 Perpendicular(Vector2 v) => new Vector2(-v.y, v.x);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 right => new Vector3(1, 0, 0);

        internal float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return a + (b - a) * t;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>
        /// Rotates about z, then x, then y, as the engine does.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion Axis(float deg, float ax, float ay, float az)
            {
                float h = deg * Mathf.Deg2Rad / 2;
                float s = MathF.Sin(h);
                return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(h));
            }
            return Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
        }

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F3}, {1:F3}, {2:F3}, {3:F3})", x, y, z, w);
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color blue => new Color(0, 0, 1);
        public static Color cyan => new Color(0, 1, 1);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        internal Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }

    public struct Plane
    {
        public Vector3 normal;
        public float distance;

        public Plane(Vector3 normal, Vector3 point)
        {
            this.normal = normal;
            distance = -Vector3.Dot(normal, point);
        }

        internal float GetDistanceToPoint(Vector3 point) => Vector3.Dot(normal, point) + distance;
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public const float Deg2Rad = MathF.PI / 180f;
        internal const float Rad2Deg = 180f / MathF.PI;

        public static float Abs(float f) => Math.Abs(f);
        public static float Sign(float f) => f >= 0 ? 1 : -1;
        public static float Round(float f) => MathF.Round(f, MidpointRounding.ToEven);
        internal static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        internal static float Clamp01(float v) => Clamp(v, 0, 1);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// The result never reaches max here, since NextDouble stays below 1, while Unity's float
        /// Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }

    public struct Keyframe
    {
        public float time;
        public float value;
        internal float inTangent;
        internal float outTangent;

        public Keyframe(float time, float value, float inTangent = 0, float outTangent = 0)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, slope), new Keyframe(timeEnd, valueEnd, slope, 0));
        }

        /// <summary>
        /// Hermite interpolation between keys, held at the first and last key outside them.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe a = keys[i - 1];
                Keyframe b = keys[i];
                if (time <= b.time)
                {
                    float dt = b.time - a.time;
                    float t = (time - a.time) / dt;
                    float t2 = t * t;
                    float t3 = t2 * t;
                    return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * a.outTangent * dt
                        + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * b.inTangent * dt;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0, 0, 0, 0);
            // Only strings that start with # and hold 3, 4, 6 or 8 hex digits parse in this stub;
            // Unity also accepts colour names such as red. For example, #f80 widens to ff8800,
            // gains alpha ff, and gives (1, 0.533, 0, 1).
            if (htmlString == null || !htmlString.StartsWith("#"))
            {
                return false;
            }
            string hex = htmlString.Substring(1);
            if (hex.Length == 3 || hex.Length == 4)
            {
                hex = string.Concat(hex.Select(c => new string(c, 2)));
            }
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v))
            {
                return false;
            }
            if (hex.Length == 6)
            {
                v = (v << 8) | 0xff;
            }
            color = new Color((v >> 24) / 255f, ((v >> 16) & 0xff) / 255f, ((v >> 8) & 0xff) / 255f, (v & 0xff) / 255f);
            return true;
        }
    }

    public static class GeometryUtility
    {
        /// <summary>
        /// Planes of an orthographic camera looking along +z, normals pointing inwards: left, right,
        /// bottom, top, near, far.
        /// </summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            // The camera's rotation and projection type are ignored here, and every camera is
            // treated as orthographic looking along +z, while Unity builds the planes from the
            // camera's own projection and orientation.
            Vector3 c = camera.transform.position;
            float h = camera.orthographicSize;
            float w = h * camera.aspect;
            return new[]
            {
                new Plane(new Vector3(1, 0, 0), c - new Vector3(w, 0, 0)),
                new Plane(new Vector3(-1, 0, 0), c + new Vector3(w, 0, 0)),
                new Plane(new Vector3(0, 1, 0), c - new Vector3(0, h, 0)),
                new Plane(new Vector3(0, -1, 0), c + new Vector3(0, h, 0)),
                new Plane(new Vector3(0, 0, 1), c + new Vector3(0, 0, camera.nearClipPlane)),
                new Plane(new Vector3(0, 0, -1), c + new Vector3(0, 0, camera.farClipPlane))
            };
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane p in planes)
            {
                Vector3 far = new Vector3(
                    p.normal.x >= 0 ? bounds.max.x : bounds.min.x,
                    p.normal.y >= 0 ? bounds.max.y : bounds.min.y,
                    p.normal.z >= 0 ? bounds.max.z : bounds.min.z);
                if (p.GetDistanceToPoint(far) < 0)
                {
                    return false;
                }
            }
            return true;
        }
    }

    #endregion

    #region Runtime services

    public static class Time
    {
        internal const float FrameTime = 1 / 60f;
        internal static bool inFixedStep;

        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; internal set; }
        internal static int frameCount { get; set; }
        /// <summary>
        /// In this stub every frame lasts 1/60 s times timeScale, about 0.0167 s at scale 1, while
        /// Unity measures each frame's real duration; inside FixedUpdate it gives fixedDeltaTime,
        /// as Unity does.
        /// </summary>
        public static float deltaTime => inFixedStep ? fixedDeltaTime : FrameTime * timeScale;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1920 by 1080 in this stub, while Unity reports the real window or
        /// display size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class QualitySettings
    {
        /// <summary>
        /// This value and targetFrameRate are only stored here, and Engine.Frame reads neither,
        /// while in Unity they pace the frames.
        /// </summary>
        public static int vSyncCount { get; set; }
    }

    public static class Application
    {
        /// <summary>
        /// This is always true here, while Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; }

        /// <summary>
        /// Raised after Quit has saved PlayerPrefs; the program that runs the frames ends on it.
        /// </summary>
        public static event Action quitting;

        public static void Quit()
        {
            PlayerPrefs.Save();
            quitting?.Invoke();
        }
    }

    public static class Debug
    {
        static void Write(string text) => Console.WriteLine(text);

        public static void Log(object message) => Write(message?.ToString());
        public static void LogWarning(object message) => Write("Warning: " + message);
        internal static void LogError(object message) => Write("Error: " + message);
        internal static void LogException(Exception exception) => Write("Exception: " + exception);

        /// <summary>
        /// This draws nothing in this stub, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    /// <summary>
    /// Ints, floats and strings kept in memory and written as JSON to the file named by the
    /// PLAYERPREFS_PATH environment variable (playerprefs.json in the working folder by default).
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.json";

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static string Get(string key, char type) =>
            Values.TryGetValue(key, out string v) && v[0] == type ? v.Substring(2) : null;

        public static void SetInt(string key, int value) => Values[key] = "i:" + value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Values[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => Values[key] = "s:" + value;

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            string v = Get(key, 'f');
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));

        /// <summary>
        /// Forgets what is in memory, so the next read loads the file again, as a new start does.
        /// </summary>
        public static void Reload() => values = null;
    }

    #endregion

    #region Objects

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }
        public HideFlags hideFlags { get; set; }

        /// <summary>
        /// A destroyed object compares equal to null, as in the engine.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        /// <summary>
        /// This gives only the name here, while Unity appends the type in parentheses, as in Cube
        /// (UnityEngine.GameObject).
        /// </summary>
        public override string ToString() => name;

        public static GameObject Instantiate(GameObject original, Transform parent) => Engine.Clone(original, parent, null, Quaternion.identity);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Engine.Clone(original, null, position, rotation);

        /// <summary>
        /// Components of type T on the objects of the loaded scenes, inactive ones too when asked.
        /// </summary>
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            Engine.objects.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();

        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Any object is kept here by way of its root, while Unity's DontDestroyOnLoad only
            // works on root objects and logs a warning for others.
            go.transform.root.gameObject.scene = Engine.DontDestroyScene;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        internal int scene;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { go = this };
            components.Add(transform);
            Engine.Register(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => !destroyed && selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => Engine.SetActive(this, value);
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default;
        }

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            void Walk(Transform t)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy)
                {
                    return;
                }
                found.AddRange(t.gameObject.GetComponents<T>());
                foreach (Transform child in t.children)
                {
                    Walk(child);
                }
            }
            Walk(transform);
            return found.ToArray();
        }

        internal T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default;
        }

        /// <summary>
        /// Calls the method by name, private ones too, on every script of this object.
        /// </summary>
        internal void SendMessage(string methodName)
        {
            // A method that no script has is skipped silently here, while Unity's SendMessage,
            // with its default option, logs an error for a message that has no receiver.
            foreach (Component c in components.ToArray())
            {
                Engine.Send(c, methodName);
            }
        }

        /// <summary>
        /// A tag with no matching active object gives null here, and no tag is ever checked against
        /// a defined list, while Unity throws for a tag that is not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject => go;
        public Transform transform => go.transform;

        public override string name
        {
            get => go.name;
            set => go.name = value;
        }

        public string tag
        {
            get => go.tag;
            set => go.tag = value;
        }

        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

        internal Component CloneFor(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.go = owner;
            c.awoken = false;
            c.started = false;
            c.Cloned();
            return c;
        }

        internal virtual void Cloned()
        {
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool live;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                Engine.Refresh(this);
            }
        }

        internal override void Cloned()
        {
            live = false;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }

        /// <summary>
        /// Calls the named method after the given time in scaled seconds.
        /// </summary>
        public void Invoke(string methodName, float time) => Engine.Schedule(time, this, () => Engine.Send(this, methodName));
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 right => rotation * Vector3.right;

        internal Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentTransform == null ? p : parentTransform.TransformPoint(p);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
        }

        public void SetPositionAndRotation(Vector3 p, Quaternion r)
        {
            position = p;
            rotation = r;
        }

        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object waiting;
        internal float resumeAt;
        internal int steppedFrame;
    }

    #endregion

    #region Rendering, camera and effects

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AnimationClip : Object
    {
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public class Texture2D : Object
    {
        Color[] pixels;

        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
        public Color GetPixel(int x, int y) => pixels[y * width + x];

        /// <summary>
        /// This does nothing here, since GetPixel reads the very array that SetPixels stored, while
        /// in Unity Apply uploads the pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }

        /// <summary>
        /// A unit square scaled with the object, centred on it.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        internal float nearClipPlane => 0.3f;
        internal float farClipPlane => 1000;
        internal float aspect => (float)Screen.width / Screen.height;

        internal static Camera current { get; private set; }

        /// <summary>
        /// The first enabled camera on an active object tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public static void SetupCurrent(Camera cam) => current = cam;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The screen is mapped as an orthographic view along +z, and the camera's rotation is
            // ignored, while Unity also handles rotated and perspective cameras. With size 5,
            // screen point (960, 540) maps to the camera's x and y, and x = 1920 maps to 5 × 16/9
            // ≈ 8.89 units to its right.
            Vector3 c = transform.position;
            return new Vector3(
                c.x + (position.x / Screen.width * 2 - 1) * orthographicSize * aspect,
                c.y + (position.y / Screen.height * 2 - 1) * orthographicSize,
                c.z + position.z);
        }
    }

    public struct ParticleSystemMinMaxGradient
    {
        public Color color;

        public static implicit operator ParticleSystemMinMaxGradient(Color color) => new ParticleSystemMinMaxGradient { color = color };
    }

    public class ParticleSystem : Component
    {
        Color startColor = Color.white;

        public bool isPlaying { get; private set; }
        public Vector3 startRotation3D { get; set; }
        public MainModule main => new MainModule(this);

        /// <summary>
        /// Play and Stop only set isPlaying, and no particles are emitted, unlike in Unity.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public ParticleSystemMinMaxGradient startColor
            {
                get => system.startColor;
                set => system.startColor = value.color;
            }
        }
    }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
    }

    /// <summary>
    /// Holds the parameters a scene declares, as the controller asset would, and plays the clip
    /// events tied to them: when a bool turns on or a trigger is set (or, for events tied to no
    /// parameter, when the animator starts), the named method is sent to this object after its
    /// delay in scaled time.
    /// </summary>
    public class Animator : Behaviour
    {
        List<AnimatorControllerParameter> parameters = new List<AnimatorControllerParameter>();
        Dictionary<string, bool> values = new Dictionary<string, bool>();
        List<(string parameter, string method, float delay)> events = new List<(string, string, float)>();

        public string currentClip = "";

        public int parameterCount => parameters.Count;
        public AnimatorControllerParameter GetParameter(int index) => parameters[index];

        public void AddParameter(string name, AnimatorControllerParameterType type) =>
            parameters.Add(new AnimatorControllerParameter { name = name, type = type });

        public void AddEvent(string parameter, string method, float delay) => events.Add((parameter, method, delay));

        public bool GetBool(string name) => values.TryGetValue(name, out bool v) && v;

        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            values[name] = value;
            if (value && !was)
            {
                Play(name);
            }
        }

        /// <summary>
        /// The trigger stays true here until ResetTrigger is called, while in Unity the transition
        /// that consumes it resets it; each call schedules its tied events again, even while the
        /// trigger is already set.
        /// </summary>
        public void SetTrigger(string name)
        {
            values[name] = true;
            Play(name);
        }

        public void ResetTrigger(string name) => values[name] = false;

        /// <summary>
        /// layerIndex is ignored, and exactly one clip named by currentClip is always returned,
        /// while Unity gives the clips playing on that layer, which can be none.
        /// </summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            new[] { new AnimatorClipInfo { clip = new AnimationClip { name = currentClip } } };

        void Start() => Play(null);

        void Play(string parameter)
        {
            foreach (var e in events.Where(e => e.parameter == parameter))
            {
                Engine.Schedule(e.delay, this, () =>
                {
                    if (gameObject.activeInHierarchy)
                    {
                        gameObject.SendMessage(e.method);
                    }
                });
            }
        }

        internal override void Cloned()
        {
            base.Cloned();
            parameters = parameters.ToList();
            values = new Dictionary<string, bool>(values);
            events = events.ToList();
        }
    }

    #endregion

    #region Audio

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>
    /// Plays nothing aloud: Play prints one line naming the clip, the sound device's part.
    /// </summary>
    public class AudioSource : Behaviour
    {
        float startedAt;
        bool playing;
        AudioClip playedClip;

        /// <summary>
        /// Reading it from a destroyed source throws, as the engine does.
        /// </summary>
        public AudioClip clip
        {
            get => destroyed ? throw new NullReferenceException("The AudioSource has been destroyed.") : playedClip;
            set => playedClip = value;
        }
        public float volume { get; set; } = 1;
        /// <summary>
        /// pitch and time are only stored here; isPlaying counts the clip's length in Time.time
        /// from the last Play, so pitch does not stretch it and time never advances, unlike Unity's
        /// playback. A 2 s clip played at Time.time 10 reads as playing until 12.
        /// </summary>
        public float pitch { get; set; } = 1;
        public float time { get; set; }
        public bool loop { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        public bool isPlaying => playing && clip != null && (loop || Time.time - startedAt < clip.length);

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
            if (clip != null)
            {
                Console.WriteLine("sound: " + clip.name);
            }
        }

        public void Stop() => playing = false;
    }

    #endregion

    #region Physics 2D

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }
        /// <summary>
        /// The physics step here honours only FreezeAll, which zeroes the velocity; the single-axis
        /// and rotation flags have no effect, unlike in Unity.
        /// </summary>
        public RigidbodyConstraints2D constraints { get; set; }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        internal abstract Vector2[] LocalPoints();

        internal Vector2[] WorldPoints() => LocalPoints().Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray();

        internal Rigidbody2D attachedRigidbody => go.GetComponentInParent<Rigidbody2D>();

        public Bounds bounds
        {
            get
            {
                Vector2[] p = WorldPoints();
                Vector2 min = new Vector2(p.Min(v => v.x), p.Min(v => v.y));
                Vector2 max = new Vector2(p.Max(v => v.x), p.Max(v => v.y));
                return new Bounds((min + max) / 2, max - min);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        internal override Vector2[] LocalPoints()
        {
            Vector2 e = size / 2;
            return new[] { new Vector2(-e.x, -e.y), new Vector2(e.x, -e.y), new Vector2(e.x, e.y), new Vector2(-e.x, e.y) };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        /// <summary>
        /// A circle is a 16-sided polygon here, so casts and contacts meet its flat sides about 2%
        /// inside the radius (cos 11.25° ≈ 0.981), while Unity uses the exact circle.
        /// </summary>
        internal override Vector2[] LocalPoints() => Enumerable.Range(0, 16)
            .Select(i => new Vector2(MathF.Cos(i * MathF.PI / 8), MathF.Sin(i * MathF.PI / 8)) * radius).ToArray();
    }

    /// <summary>
    /// A convex polygon.
    /// </summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];

        /// <summary>
        /// Unity splits concave outlines into convex parts, while here the points are tested as one
        /// shape, and Edges and Overlap assume it is convex.
        /// </summary>
        internal override Vector2[] LocalPoints() => points;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Collider2D collider { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        internal static readonly Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>
        /// Nearest enabled collider on the mask's layers along the ray; one that holds the origin is
        /// hit at once.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            // The default mask of -1 covers every layer here, Ignore Raycast included, while
            // Unity's default mask leaves that layer out; trigger colliders are hit, as with
            // Unity's default setting.
            Vector2 d = direction.normalized;
            RaycastHit2D best = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (Collider2D col in Engine.Colliders())
            {
                if (((1 << col.gameObject.layer) & layerMask) == 0)
                {
                    continue;
                }
                Vector2[] poly = col.WorldPoints();
                float enter = 0;
                float exit = distance;
                Vector2 normal = -d;
                bool hit = true;
                foreach ((Vector2 p0, Vector2 n) in Engine.Edges(poly))
                {
                    float num = Vector2.Dot(n, origin - p0);
                    float den = Vector2.Dot(n, d);
                    if (Math.Abs(den) < 1e-9f)
                    {
                        if (num > 0)
                        {
                            hit = false;
                            break;
                        }
                        continue;
                    }
                    float t = -num / den;
                    if (den < 0 && t > enter)
                    {
                        enter = t;
                        normal = n;
                    }
                    else if (den > 0 && t < exit)
                    {
                        exit = t;
                    }
                }
                if (hit && enter <= exit && enter < best.distance)
                {
                    best = new RaycastHit2D { collider = col, distance = enter, point = origin + d * enter, normal = normal };
                }
            }
            return best.collider != null ? best : new RaycastHit2D();
        }
    }

    #endregion

    /// <summary>
    /// The engine's part: the build list, scene loading, the life cycle of objects and scripts,
    /// coroutines, timers, fixed steps with the 2D physics, and the frame. Scenes are functions
    /// that build their objects in code; Frame runs one frame of 1/60 s without waiting.
    /// </summary>
    public static class Engine
    {
        internal const int DontDestroyScene = -1;

        static readonly List<(string name, Action build)> buildList = new List<(string, Action)>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> pendingStart = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(float due, Object owner, Action action)> timers = new List<(float, Object, Action)>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static FrameContext context = new FrameContext();
        static int building;
        static int activeScene = -1;
        static int loadingScene = -1;
        static int? sceneToLoad;
        static float fixedTime;

        public static void AddScene(string name, Action build) => buildList.Add((name, build));

        internal static int SceneCount => buildList.Count;
        internal static string SceneName(int index) => index >= 0 && index < buildList.Count ? buildList[index].name : "DontDestroyOnLoad";
        internal static int SceneIndex(string name) => buildList.FindIndex(s => s.name == name);
        internal static Scene ActiveScene => new Scene(activeScene);
        internal static GameObject[] Roots(int scene) => objects.Where(g => g.transform.parent == null && g.scene == scene).ToArray();

        /// <summary>
        /// Destroys every object, kept ones too, resets time and loads scene 0 at once.
        /// </summary>
        public static void Boot()
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToArray())
            {
                DestroyNow(g);
            }
            pendingStart.Clear();
            coroutines.Clear();
            timers.Clear();
            pendingDestroy.Clear();
            contacts.Clear();
            sceneToLoad = null;
            Time.time = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            fixedTime = 0;
            context = new FrameContext();
            SynchronizationContext.SetSynchronizationContext(context);
            activeScene = -1;
            Load(0);
        }

        /// <summary>
        /// Makes the object a prefab: out of every scene, never woken, found by no search.
        /// </summary>
        public static GameObject Asset(GameObject go)
        {
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            {
                objects.Remove(t.gameObject);
                pendingStart.RemoveAll(c => c.go == t.gameObject);
            }
            return go;
        }

        public static void Frame()
        {
            SynchronizationContext.SetSynchronizationContext(context);
            context.Drain();
            Time.frameCount++;
            float dt = Time.deltaTime;
            Time.time += dt;
            RunStarts();
            fixedTime += dt;
            while (Time.fixedDeltaTime > 0 && fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Resume(c => c.waiting is WaitForFixedUpdate);
                Time.inFixedStep = false;
                RunStarts();
            }
            Broadcast("Update");
            // Only a yield of null or a due WaitForSeconds resumes here, and WaitForFixedUpdate in
            // the fixed step; any other yielded value, such as a nested Coroutine or IEnumerator,
            // is never resumed, while Unity waits for the nested routine to finish.
            Resume(c => c.steppedFrame < Time.frameCount && (c.waiting == null || (c.waiting is WaitForSeconds && Time.time >= c.resumeAt)));
            foreach (var timer in timers.Where(t => t.due <= Time.time).ToList())
            {
                timers.Remove(timer);
                if (timer.owner != null)
                {
                    timer.action();
                }
            }
            Broadcast("LateUpdate");
            foreach (Object o in pendingDestroy.ToList())
            {
                DestroyNow(o);
            }
            pendingDestroy.Clear();
            if (sceneToLoad is int next)
            {
                sceneToLoad = null;
                Load(next);
            }
        }

        internal static void RequestLoad(int index) => sceneToLoad = index;

        static void Load(int index)
        {
            if (index < 0 || index >= buildList.Count)
            {
                Debug.LogError("Scene " + index + " is not in the build list");
                return;
            }
            if (activeScene >= 0)
            {
                Scene old = ActiveScene;
                foreach (GameObject g in Roots(activeScene))
                {
                    DestroyNow(g);
                }
                SceneManager.RaiseUnloaded(old);
            }
            activeScene = index;
            loadingScene = index;
            building++;
            try
            {
                buildList[index].build();
            }
            finally
            {
                building--;
                loadingScene = -1;
            }
            foreach (GameObject g in Roots(index))
            {
                Wake(g);
            }
            SceneManager.RaiseLoaded(ActiveScene);
            foreach (GameObject g in objects.ToArray())
            {
                if (g.activeInHierarchy)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        Send(c, "OnLevelWasLoaded", index);
                    }
                }
            }
        }

        internal static void Register(GameObject go)
        {
            go.scene = loadingScene >= 0 ? loadingScene : activeScene;
            objects.Add(go);
        }

        internal static void Added(Component c)
        {
            if (building == 0 && c.go.activeInHierarchy && objects.Contains(c.go))
            {
                WakeComponent(c);
            }
        }

        static void Wake(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                WakeComponent(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.selfActive)
                {
                    Wake(child.gameObject);
                }
            }
        }

        static void WakeComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
                pendingStart.Add(c);
            }
            Refresh(c as Behaviour);
        }

        /// <summary>
        /// Sends OnEnable or OnDisable where a script's enabled and active state has changed.
        /// </summary>
        internal static void Refresh(Behaviour b)
        {
            if (b == null || !b.awoken || b.destroyed)
            {
                return;
            }
            bool shouldLive = b.enabled && b.gameObject.activeInHierarchy;
            if (shouldLive != b.live)
            {
                b.live = shouldLive;
                Send(b, shouldLive ? "OnEnable" : "OnDisable");
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.destroyed || go.selfActive == value)
            {
                return;
            }
            go.selfActive = value;
            if (building > 0 || !objects.Contains(go))
            {
                return;
            }
            if (value)
            {
                if (go.activeInHierarchy)
                {
                    Wake(go);
                }
            }
            else
            {
                foreach (Component c in go.GetComponentsInChildren<Component>(true))
                {
                    Refresh(c as Behaviour);
                    coroutines.RemoveAll(r => r.owner == c);
                }
            }
        }

        static void RunStarts()
        {
            foreach (Component c in pendingStart.ToArray())
            {
                if (c.destroyed)
                {
                    pendingStart.Remove(c);
                }
                else if (c is Behaviour b ? b.live : c.go.activeInHierarchy)
                {
                    pendingStart.Remove(c);
                    c.started = true;
                    Send(c, "Start");
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (GameObject g in objects.ToArray())
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is Behaviour b && b.live && b.started)
                    {
                        Send(c, message);
                    }
                }
            }
        }

        /// <summary>
        /// Calls a message method by name, private and inherited ones too; an exception is logged
        /// and the frame goes on.
        /// </summary>
        internal static void Send(Component c, string name, params object[] args)
        {
            if (c.destroyed)
            {
                return;
            }
            Type type = c.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= args.Length);
                }
                methods[(type, name)] = m;
            }
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Schedule(float delay, Object owner, Action action) => timers.Add((Time.time + delay, owner, action));

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner && ReferenceEquals(c.routine, routine)))
            {
                c.done = true;
            }
        }

        static void Step(Coroutine c)
        {
            c.steppedFrame = Time.frameCount;
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                c.done = true;
                return;
            }
            c.waiting = c.routine.Current;
            if (c.waiting is WaitForSeconds w)
            {
                c.resumeAt = Time.time + w.seconds;
            }
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            coroutines.RemoveAll(c => c.done || c.owner == null);
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.owner != null && ready(c))
                {
                    Step(c);
                }
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null)
            {
                return;
            }
            if (t > 0)
            {
                Schedule(t, obj, () => DestroyNow(obj));
            }
            else
            {
                pendingDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                Component[] all = go.GetComponentsInChildren<Component>(true);
                foreach (Component c in all)
                {
                    if (c is Behaviour b && b.live)
                    {
                        b.live = false;
                        Send(b, "OnDisable");
                    }
                }
                foreach (Component c in all)
                {
                    if (c.awoken)
                    {
                        Send(c, "OnDestroy");
                    }
                    c.destroyed = true;
                    c.go.destroyed = true;
                    objects.Remove(c.go);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component comp)
            {
                if (comp is Behaviour b && b.live)
                {
                    b.live = false;
                    Send(b, "OnDisable");
                }
                if (comp.awoken)
                {
                    Send(comp, "OnDestroy");
                }
                comp.go.components.Remove(comp);
            }
            obj.destroyed = true;
            coroutines.RemoveAll(c => c.owner == null);
        }

        internal static GameObject Clone(GameObject original, Transform parent, Vector3? position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> made = new List<Component>();
            building++;
            GameObject Copy(GameObject src, Transform under)
            {
                GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
                go.selfActive = src.selfActive;
                map[src] = go;
                map[src.transform] = go.transform;
                go.transform.SetParent(under, false);
                go.transform.localPosition = src.transform.localPosition;
                go.transform.localRotation = src.transform.localRotation;
                go.transform.localScale = src.transform.localScale;
                foreach (Component c in src.components.Where(c => !(c is Transform)))
                {
                    Component copy = c.CloneFor(go);
                    go.components.Add(copy);
                    map[c] = copy;
                    made.Add(copy);
                }
                foreach (Transform child in src.transform.children)
                {
                    Copy(child.gameObject, go.transform);
                }
                return go;
            }
            GameObject clone;
            try
            {
                clone = Copy(original, parent);
            }
            finally
            {
                building--;
            }
            foreach (Component c in made)
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped))
                        {
                            f.SetValue(c, mapped);
                        }
                    }
                }
            }
            if (position is Vector3 p)
            {
                clone.transform.SetPositionAndRotation(p, rotation);
            }
            if (clone.activeInHierarchy)
            {
                Wake(clone);
            }
            return clone;
        }

        internal static IEnumerable<Collider2D> Colliders() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        /// <summary>
        /// Each edge of a convex polygon as a point on it and its outward unit normal.
        /// </summary>
        internal static IEnumerable<(Vector2 point, Vector2 normal)> Edges(Vector2[] poly)
        {
            Vector2 centre = poly.Aggregate(Vector2.zero, (a, b) => a + b) / poly.Length;
            for (int i = 0; i < poly.Length; i++)
            {
                Vector2 a = poly[i];
                Vector2 b = poly[(i + 1) % poly.Length];
                Vector2 n = new Vector2(b.y - a.y, a.x - b.x).normalized;
                if (Vector2.Dot(n, a - centre) < 0)
                {
                    n = -n;
                }
                yield return (a, n);
            }
        }

        static class Physics
        {
            const float Skin = 0.005f;

            /// <summary>
            /// Separating-axis test. Returns the overlap along the axis of least overlap (negative when
            /// apart) and that axis, pointing from b towards a.
            /// </summary>
            static float Overlap(Vector2[] a, Vector2[] b, out Vector2 axis)
            {
                float least = float.PositiveInfinity;
                axis = Vector2.up;
                foreach (var edge in Edges(a).Concat(Edges(b)))
                {
                    Vector2 n = edge.normal;
                    float aMin = a.Min(p => Vector2.Dot(p, n));
                    float aMax = a.Max(p => Vector2.Dot(p, n));
                    float bMin = b.Min(p => Vector2.Dot(p, n));
                    float bMax = b.Max(p => Vector2.Dot(p, n));
                    float overlap = Math.Min(aMax, bMax) - Math.Max(aMin, bMin);
                    if (overlap < least)
                    {
                        least = overlap;
                        axis = aMin + aMax < bMin + bMax ? -n : n;
                    }
                }
                return least;
            }

            internal static void Step(float dt)
            {
                List<Collider2D> colliders = Colliders().ToList();
                foreach (Rigidbody2D body in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
                {
                    if (body.constraints == RigidbodyConstraints2D.FreezeAll)
                    {
                        body.velocity = Vector2.zero;
                        continue;
                    }
                    if (!body.isKinematic)
                    {
                        body.velocity += Physics2D.gravity * dt;
                    }
                    body.transform.position += (Vector3)(body.velocity * dt);
                    if (body.isKinematic)
                    {
                        continue;
                    }
                    List<Collider2D> own = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body).ToList();
                    for (int pass = 0; pass < 4; pass++)
                    {
                        foreach (Collider2D mine in own)
                        {
                            foreach (Collider2D other in colliders.Where(c => !c.isTrigger && c.attachedRigidbody != body))
                            {
                                float depth = Overlap(mine.WorldPoints(), other.WorldPoints(), out Vector2 n);
                                if (depth > 0)
                                {
                                    body.transform.position += (Vector3)(n * depth);
                                    float into = Vector2.Dot(body.velocity, n);
                                    if (into < 0)
                                    {
                                        body.velocity -= n * into;
                                    }
                                }
                            }
                        }
                    }
                }
                HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
                for (int i = 0; i < colliders.Count; i++)
                {
                    for (int j = i + 1; j < colliders.Count; j++)
                    {
                        Collider2D a = colliders[i];
                        Collider2D b = colliders[j];
                        Rigidbody2D ra = a.attachedRigidbody;
                        Rigidbody2D rb = b.attachedRigidbody;
                        bool trigger = a.isTrigger || b.isTrigger;
                        bool dynamicSide = (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
                        if (ra == rb || (trigger ? ra == null && rb == null : !dynamicSide)
                            || Overlap(a.WorldPoints(), b.WorldPoints(), out _) < -Skin)
                        {
                            continue;
                        }
                        now.Add((a, b));
                        string message = (trigger ? "OnTrigger" : "OnCollision") + (contacts.Contains((a, b)) ? "Stay2D" : "Enter2D");
                        Touch(a, b, message, trigger);
                        Touch(b, a, message, trigger);
                    }
                }
                // Pairs that stop touching are simply dropped from contacts, with no message,
                // while Unity sends OnCollisionExit2D or OnTriggerExit2D for them.
                contacts = now;
            }

            static void Touch(Collider2D self, Collider2D other, string message, bool trigger)
            {
                object arg = trigger ? other : new Collision2D { gameObject = other.gameObject, collider = other };
                foreach (GameObject g in new[] { self.gameObject, self.attachedRigidbody?.gameObject }.Distinct())
                {
                    if (g != null && g.activeInHierarchy)
                    {
                        foreach (Component c in g.components.ToArray())
                        {
                            if (c is Behaviour b && b.awoken)
                            {
                                Send(c, message, arg);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs awaited continuations on the frame loop's thread between frames, as the engine's
        /// synchronization context does.
        /// </summary>
        sealed class FrameContext : SynchronizationContext
        {
            readonly Queue<(SendOrPostCallback callback, object state)> queue = new Queue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (queue)
                {
                    queue.Enqueue((d, state));
                }
            }

            internal void Drain()
            {
                int count;
                lock (queue)
                {
                    count = queue.Count;
                }
                for (int i = 0; i < count; i++)
                {
                    (SendOrPostCallback callback, object state) item;
                    lock (queue)
                    {
                        item = queue.Dequeue();
                    }
                    try
                    {
                        item.callback(item.state);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal Scene(int index)
        {
            buildIndex = index;
        }

        public int buildIndex { get; }
        public string name => Engine.SceneName(buildIndex);
        public GameObject[] GetRootGameObjects() => Engine.Roots(buildIndex);
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        internal static void RaiseLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        internal static void RaiseUnloaded(Scene scene) => sceneUnloaded?.Invoke(scene);

        public static Scene GetActiveScene() => Engine.ActiveScene;

        /// <summary>
        /// The load happens at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Engine.RequestLoad(Engine.SceneIndex(sceneName));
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

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            // Any name is accepted and stored here, so this always gives true, while Unity gives
            // false for a name the mixer does not expose.
            exposed[name] = value;
            return true;
        }

        /// <summary>
        /// This gives false until SetFloat has stored the name, while Unity reads any exposed
        /// parameter, whether it has been set or not.
        /// </summary>
        public bool GetFloat(string name, out float value) => exposed.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; set; }
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}

namespace UnityEngine.Assertions.Must
{
    /// <summary>
    /// This class is empty in this stub and lacks Unity's Must extension methods, such as
    /// MustBeTrue.
    /// </summary>
    public static class MustExtensions
    {
    }
}
