// Stand-in for Unity's player services: Time, Debug, Application, Screen, PlayerPrefs (saved to a file under
// Application.persistentDataPath), SceneManager with AsyncOperation, Input with touches, Camera, UnityEvent,
// ScriptableObject, JsonUtility, assets (Sprite, Texture2D, AudioClip) and the Android bridge (no Android here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, unscaledDeltaTime, smoothDeltaTime, unscaledTime, realtimeSinceStartup, timeSinceLevelLoad;
        public static float fixedDeltaTime = Host.Step, timeScale = 1;
        public static int frameCount;
        internal static double timeAsDouble, realtimeSinceStartupAsDouble;
        internal static void Advance(float step)
        {
            frameCount++;
            // smoothDeltaTime is just deltaTime here; Unity smooths it over frames.
            deltaTime = smoothDeltaTime = step * timeScale;
            unscaledDeltaTime = step;
            timeAsDouble += deltaTime; time = (float)timeAsDouble;
            realtimeSinceStartupAsDouble += step; realtimeSinceStartup = unscaledTime = (float)realtimeSinceStartupAsDouble;
            timeSinceLevelLoad = time;
        }
        internal static void Reset() { time = deltaTime = unscaledDeltaTime = smoothDeltaTime = unscaledTime = realtimeSinceStartup = 0; timeAsDouble = realtimeSinceStartupAsDouble = 0; frameCount = 0; timeScale = 1; }
    }

    public static class Debug
    {
        public static bool Quiet = true;
        /// <summary>
        /// Log prints nothing while Quiet, which starts true; Unity always logs.
        /// </summary>
        public static void Log(object o) { if (!Quiet) Host.Log.WriteLine("log: " + o); }
        public static void LogError(object o) { Host.Log.WriteLine("error: " + o); }
    }

    public enum SystemLanguage { English, Russian, German, French, Spanish, Unknown }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static SystemLanguage systemLanguage = FromCulture();
        public static string version => "1.0";
        public static string identifier => "com.stickman.archery";
        public static TextWriter Out = Console.Out;
        // Where PlayerPrefs and downloaded files live: the setting STICKMAN_DATA, else ./save.
        public static string persistentDataPath
        {
            get { string p = Environment.GetEnvironmentVariable("STICKMAN_DATA"); p = string.IsNullOrEmpty(p) ? Path.GetFullPath("save") : p; Directory.CreateDirectory(p); return p; }
        }
        static SystemLanguage FromCulture()
        {
            string l = (Environment.GetEnvironmentVariable("LANG") ?? "en").ToLowerInvariant();
            return l.StartsWith("ru") ? SystemLanguage.Russian : l.StartsWith("de") ? SystemLanguage.German : SystemLanguage.English;
        }
        public static void OpenURL(string url) => Out.WriteLine("open url: " + url);
    }

    public struct Resolution { public int width, height, refreshRate; }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static bool changed;
        static string File => Path.Combine(Application.persistentDataPath, "prefs.json");

        internal static void Load()
        {
            values = new Dictionary<string, object>();
            changed = false;
            if (!System.IO.File.Exists(File)) return;
            foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File)))
            {
                string s = kv.Value.GetString();
                object v = s.Substring(2);
                if (s[0] == 'i') v = int.Parse(s.Substring(2), CultureInfo.InvariantCulture);
                else if (s[0] == 'f') v = float.Parse(s.Substring(2), CultureInfo.InvariantCulture);
                values[kv.Key] = v;
            }
        }
        internal static void Flush()
        {
            if (!changed) return;
            changed = false;
            var d = values.ToDictionary(kv => kv.Key, kv => kv.Value is int i ? "i:" + i.ToString(CultureInfo.InvariantCulture)
                : kv.Value is float f ? "f:" + f.ToString("R", CultureInfo.InvariantCulture) : "s:" + kv.Value);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(d, new JsonSerializerOptions { WriteIndented = true }));
        }
        static void Set(string k, object v) { values[k] = v; changed = true; }
        public static void SetInt(string k, int v) => Set(k, v);
        public static void SetFloat(string k, float v) => Set(k, v);
        public static void SetString(string k, string v) => Set(k, v ?? "");
        public static int GetInt(string k, int d = 0) => values.TryGetValue(k, out object v) && v is int i ? i : d;
        public static float GetFloat(string k, float d = 0) => values.TryGetValue(k, out object v) && v is float f ? f : d;
        public static string GetString(string k, string d = "") => values.TryGetValue(k, out object v) && v is string s ? s : d;
        public static void Save() { changed = true; Flush(); }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int scene;
        public float progress;
        public bool isDone;
        public bool allowSceneActivation = true;
    }

    public static class Input
    {
        static Touch[] current = new Touch[0];
        static readonly bool[] down = new bool[3], up = new bool[3], held = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static Touch[] touches => current;
        public static int touchCount => current.Length;
        public static bool GetMouseButtonDown(int b) => down[b];
        public static bool GetMouseButtonUp(int b) => up[b];
        public static bool GetKeyDown(KeyCode k) => keys.Contains(k);

        // The host's finger: each call sets this frame's touches; the mouse follows finger 0.
        public static void SetTouches(params Touch[] t)
        {
            current = t;
            Touch? first = t.Length > 0 ? t[0] : (Touch?)null;
            if (first == null) return;
            mousePosition = first.Value.position;
            if (first.Value.phase == TouchPhase.Began) { down[0] = true; held[0] = true; }
            if (first.Value.phase == TouchPhase.Ended) { up[0] = true; held[0] = false; }
        }
        internal static void NextFrame() { current = new Touch[0]; down[0] = up[0] = false; keys.Clear(); }
        internal static void Clear() { NextFrame(); held[0] = false; mousePosition = Vector3.zero; }
    }

    public enum KeyCode { None, S }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
        public int fingerId;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5, fieldOfView = 60;
        public float aspect => (float)Screen.width / Screen.height;
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
        /// <summary>
        /// This is always an orthographic mapping that ignores the camera's rotation and
        /// fieldOfView, unlike Unity for a perspective camera. For example, at 1280x720 with size
        /// 5, the screen centre (640, 360) maps to the camera's own x and y.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public static class JsonUtility
    {
        public static void FromJsonOverwrite(string json, object target) => Read(JsonDocument.Parse(json).RootElement, target);
        public static T FromJson<T>(string json) { object o = Activator.CreateInstance(typeof(T), true); FromJsonOverwrite(json, o); return (T)o; }

        static void Read(JsonElement e, object target)
        {
            foreach (FieldInfo f in Host.SerializedFields(target.GetType()))
                if (e.TryGetProperty(f.Name, out JsonElement v)) f.SetValue(target, Value(v, f.FieldType));
        }

        static object Value(JsonElement v, Type t)
        {
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.Null ? "" : v.GetString();
            if (t == typeof(int)) return v.GetInt32();
            if (t == typeof(float)) return v.GetSingle();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsEnum) return Enum.ToObject(t, v.ValueKind == JsonValueKind.String ? (int)Enum.Parse(t, v.GetString()) : v.GetInt32());
            if (t.IsArray)
            {
                var items = v.EnumerateArray().Select(x => Value(x, t.GetElementType())).ToArray();
                Array a = Array.CreateInstance(t.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) a.SetValue(items[i], i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (JsonElement x in v.EnumerateArray()) l.Add(Value(x, t.GetGenericArguments()[0]));
                return l;
            }
            object o = Activator.CreateInstance(t, true);
            Read(v, o);
            return o;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) => new Sprite { texture = t, rect = r, name = t?.name };
    }

    public class Texture : Object { public int width, height; }

    public class Texture2D : Texture
    {
        public byte[] data;
        public Texture2D(int w, int h) { width = w; height = h; }
        public Texture2D() : this(1, 1) { }
        public bool LoadImage(byte[] bytes)
        {
            data = bytes;
            // PNG: the size stands in the IHDR chunk.
            if (bytes != null && bytes.Length > 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
            {
                width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
                height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
            }
            // Any non-empty bytes report success, and only a PNG sets the size, unlike Unity,
            // which decodes PNG or JPG and returns false on bad data.
            return bytes != null && bytes.Length > 0;
        }
    }

    /// <summary>
    /// length is a fixed 1 here, not the clip's real length.
    /// </summary>
    public class AudioClip : Object { public float length = 1; }
    public class Material : Object { public Color color = Color.white; }
    public class Font : Object { }

    public static class Handheld { public static void Vibrate() => Application.Out.WriteLine("vibrate"); }

    public class GUIStyleState { public Color textColor; }
    public class GUIStyle { public TextAnchor alignment; public int fontSize; public GUIStyleState normal = new GUIStyleState(); }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public static class GUI { public static void Label(Rect r, string text, GUIStyle style) { } }

    // No Android here: the bridge answers nothing.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public T GetStatic<T>(string field) => default(T);
        public T Call<T>(string method, params object[] args) => default(T);
        public void Call(string method, params object[] args) { }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; public string name; }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int index)
        {
            var op = new AsyncOperation { scene = index };
            Host.pendingLoad = op;
            return op;
        }
        public static void LoadScene(int index) { Host.pendingLoad = new AsyncOperation { scene = index, progress = 0.9f }; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);

    [Serializable]
    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> listeners = new List<Delegate>();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction a) => listeners.Add(a);
        public void RemoveListener(UnityAction a) => listeners.Remove(a);
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> a) => listeners.Add(a);
        public void RemoveListener(UnityAction<T0> a) => listeners.Remove(a);
        public void Invoke(T0 v) { foreach (UnityAction<T0> a in listeners.ToArray()) a(v); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> a) => listeners.Add(a);
        public void Invoke(T0 v, T1 w) { foreach (UnityAction<T0, T1> a in listeners.ToArray()) a(v, w); }
    }
}
