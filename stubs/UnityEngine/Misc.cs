// Stand-in for the rest of UnityEngine that the game calls: Debug, PlayerPrefs (in memory or a file),
// Resources (prefabs the host registers, blank placeholders for missing art and sound),
// assets, AudioSource, 2D physics as state only, Camera, Canvas, CanvasGroup, Application,
// Handheld, and AndroidJavaClass/AndroidJavaObject answering default values or those of a stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(LogType type, string text, string trace = "")
        {
            Host.Write(type == LogType.Log ? text : type + ": " + text);
            Application.Raise(text, trace, type);
        }

        public static void Log(object message) => Write(LogType.Log, "" + message);
        public static void LogError(object message) => Write(LogType.Error, "" + message);
        public static void LogException(Exception e)
        {
            Host.Record(e);
            Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? "");
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();

        /// <summary>The file that keeps them across starts, as a phone's storage does; null keeps them in memory.</summary>
        static string file;

        /// <summary>Keeps them in the file from now on, starting from what it holds (one "key, type, value" line each).</summary>
        public static void Open(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (string[] p in File.ReadAllLines(path).Select(l => l.Split('\t')))
            {
                string value = Uri.UnescapeDataString(p[2]);
                values[p[0]] = p[1] == "int" ? int.Parse(value, CultureInfo.InvariantCulture)
                    : p[1] == "float" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
            }
        }

        /// <summary>Writes them to the file, when there is one.</summary>
        public static void Save()
        {
            if (file == null) return;
            File.WriteAllLines(file, values.Select(v => v.Key + "\t" + (v.Value is int ? "int" : v.Value is float ? "float" : "string")
                + "\t" + Uri.EscapeDataString(Convert.ToString(v.Value, CultureInfo.InvariantCulture))));
        }
    }

    public class Texture : Object { }
    public class Sprite : Object { }
    public class Mesh : Object { }
    public class Material : Object { public Texture mainTexture; }
    /// <summary>A silent placeholder clip one second long (missing sound).</summary>
    public class AudioClip : Object { public float length = 1; }

    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        internal static bool buildingAsset;

        /// <summary>Registers the prefab at a path; it is built as an asset (outside the scene) on first load.</summary>
        public static void Register(string path, Func<GameObject> build) { builders[path] = build; loaded.Remove(path); }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                if (loaded.TryGetValue(path, out var o)) return o;
                if (!builders.TryGetValue(path, out var build)) return null;
                buildingAsset = true;
                try { return loaded[path] = build(); }
                finally { buildingAsset = false; }
            }
            string key = type.Name + ":" + path;
            if (!loaded.TryGetValue(key, out var art))
            {
                art = (Object)Activator.CreateInstance(type);
                art.name = path.Substring(path.LastIndexOf('/') + 1);
                loaded[key] = art;
            }
            return art;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = clip != null;
        public void Stop() => playing = false;

        /// <summary>Plays on a temporary object that removes itself when the clip ends.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Object.Destroy(go, clip.length);
        }
    }

    public enum ForceMode2D { Force }

    public class Rigidbody2D : Component
    {
        public bool simulated = true;
        public float gravityScale = 1;
        /// <summary>Physics is not simulated: the force moves nothing.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode) { }
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }

    public class Collision2D
    {
        public Collision2D(Collider2D other) { collider = other; }
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
        {
            if (ignore) ignored.Add((a, b)); else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }
    }

    /// <summary>An orthographic camera: orthographicSize world units make half the screen height.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float pixelsPerUnit = Screen.height / (2 * orthographicSize);
            Vector3 d = p - transform.position;
            return new Vector3(Screen.width / 2f + d.x * pixelsPerUnit, Screen.height / 2f + d.y * pixelsPerUnit, d.z);
        }
    }

    public class Canvas : Behaviour { public float scaleFactor = 1; }

    public class CanvasGroup : Component { public float alpha = 1; }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        internal static bool quitRequested;
        public static bool isQuitting => quitRequested;
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Raise(string text, string trace, LogType type) => logMessageReceived?.Invoke(text, trace, type);
        public static void Quit() { quitRequested = true; Host.Write("Application.Quit"); }
    }

    public static class Handheld
    {
        public static int vibrations;
        public static void Vibrate() { vibrations++; Host.Write("Handheld.Vibrate"); }
    }

    /// <summary>
    /// The Java side is not here: every call answers its type's default value, unless a stand-in of
    /// that side (stubs/AdController) answers through StandIn (class name, method, arguments) -> answer.
    /// </summary>
    public class AndroidJavaObject
    {
        internal static Func<string, string, object[], object> StandIn;
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        T Answer<T>(string method, object[] args)
        {
            object a = StandIn?.Invoke(className, method, args);
            return a is T t ? t : default;
        }

        public void Call(string method, params object[] args) => Answer<object>(method, args);
        public T Call<T>(string method, params object[] args) => Answer<T>(method, args);
        public void CallStatic(string method, params object[] args) => Answer<object>(method, args);
        public T CallStatic<T>(string method, params object[] args) => Answer<T>(method, args);
        public T GetStatic<T>(string field) => Answer<T>(field, new object[0]);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
