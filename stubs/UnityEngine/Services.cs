// Stand-in for Unity's engine (UnityEngine.dll): Time, Debug, PlayerPrefs (a JSON file), JsonUtility,
// Resources (prefabs the host registers, text files, blank art), Application, Screen, Input,
// SystemInfo, Camera and the engine's enums.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeValue;
        static double unscaled;
        public static float timeScale { get; set; } = 1;
        /// <summary>
        /// Each frame counts as the fixed EngineLoop.FrameTime, unlike Unity, which measures the
        /// real time the frame took.
        /// </summary>
        public static float deltaTime { get { return EngineLoop.FrameTime * timeScale; } }
        public static float time { get { return (float)timeValue; } }
        public static float unscaledTime { get { return (float)unscaled; } }
        public static int frameCount { get; private set; }
        internal static void Advance() { frameCount++; timeValue += deltaTime; unscaled += EngineLoop.FrameTime; }
        internal static void Reset() { timeValue = 0; unscaled = 0; frameCount = 0; timeScale = 1; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
        public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
        public static void LogError(object message) { Console.WriteLine("[error] " + message); }
        public static void LogException(Exception ex) { Console.WriteLine("[exception] " + ex); }
    }

    /// <summary>Key-value store kept in a JSON file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                loadedFrom = FilePath;
                values = new Dictionary<string, object>();
                if (File.Exists(loadedFrom))
                    foreach (var p in JsonDocument.Parse(File.ReadAllText(loadedFrom)).RootElement.EnumerateObject())
                    {
                        var v = p.Value;
                        if (v.ValueKind == JsonValueKind.String) values[p.Name] = v.GetString();
                        else if (v.ValueKind == JsonValueKind.Object)
                        {
                            var inner = v.GetProperty("f");
                            values[p.Name] = (float)inner.GetDouble();
                        }
                        else values[p.Name] = v.GetInt32();
                    }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }

        public static void Save()
        {
            if (values == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(loadedFrom)));
            var sb = new StringBuilder("{");
            foreach (var p in values)
            {
                if (sb.Length > 1) sb.Append(",\n");
                sb.Append(JsonSerializer.Serialize(p.Key)).Append(':');
                if (p.Value is float f) sb.Append("{\"f\":").Append(f.ToString("R", CultureInfo.InvariantCulture)).Append('}');
                else sb.Append(JsonSerializer.Serialize(p.Value));
            }
            File.WriteAllText(loadedFrom, sb.Append('}').ToString());
        }

        internal static void Forget() { values = null; }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    /// <summary>Public and [SerializeField] fields of [Serializable] classes, as Unity's JSON does.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return obj == null ? "" : Write(obj, obj.GetType()); }
        public static T FromJson<T>(string json) { return (T)Read(JsonDocument.Parse(json).RootElement, typeof(T)); }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var list = new List<FieldInfo>();
            for (; t != null && t != typeof(object); t = t.BaseType)
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized));
            return list;
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static string Write(object v, Type t)
        {
            if (v == null) return t == typeof(string) ? "\"\"" : "null";
            if (v is string s) return JsonSerializer.Serialize(s);
            if (v is bool b) return b ? "true" : "false";
            if (t.IsEnum) return Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture);
            if (v is float f) return f.ToString("R", CultureInfo.InvariantCulture);
            if (v is double d) return d.ToString("R", CultureInfo.InvariantCulture);
            if (t.IsPrimitive) return Convert.ToString(v, CultureInfo.InvariantCulture);
            var et = ElementType(t);
            if (et != null) return "[" + string.Join(",", ((IEnumerable)v).Cast<object>().Select(e => Write(e, et))) + "]";
            if (v is ISerializationCallbackReceiver r) r.OnBeforeSerialize();
            // Fields of any class are written here, even one not marked [Serializable], which
            // Unity's JsonUtility skips; a null field is written as null, where Unity writes an
            // object with default values.
            return "{" + string.Join(",", Fields(t).Select(fi => JsonSerializer.Serialize(fi.Name) + ":" + Write(fi.GetValue(v), fi.FieldType))) + "}";
        }

        static object Read(JsonElement e, Type t)
        {
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ToString();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True;
            if (t.IsEnum) return Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            var et = ElementType(t);
            if (et != null)
            {
                var items = e.ValueKind == JsonValueKind.Array ? e.EnumerateArray().Select(x => Read(x, et)).ToList() : new List<object>();
                if (t.IsArray)
                {
                    var arr = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var i in items) list.Add(i);
                return list;
            }
            if (e.ValueKind != JsonValueKind.Object) return null;
            var obj = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            foreach (var fi in Fields(t))
            {
                JsonElement value;
                if (e.TryGetProperty(fi.Name, out value) && value.ValueKind != JsonValueKind.Null) fi.SetValue(obj, Read(value, fi.FieldType));
            }
            if (obj is ISerializationCallbackReceiver r) r.OnAfterDeserialize();
            return obj;
        }
    }

    /// <summary>Assets by path: prefabs and objects the host registers, text files from the
    /// Resources folder beside the program, and blank placeholders named after the path for art.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> blanks = new Dictionary<string, Object>();

        static Resources() { EngineLoop.Unloaded += () => { registered.Clear(); blanks.Clear(); }; }

        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) go.assetRoot = true;
            registered[path] = asset;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            Object found;
            if (registered.TryGetValue(path, out found) && type.IsInstanceOfType(found)) return found;
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                var file = new[] { ".txt", ".json", ".bytes", "" }.Select(ext => Path.Combine(AppContext.BaseDirectory, "Resources", path + ext)).FirstOrDefault(File.Exists);
                // A new TextAsset is made on each call, so two loads of one file give distinct
                // objects, unlike Unity, which returns the same loaded asset.
                if (file != null) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                if (type == typeof(TextAsset)) return null;
            }
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                var go = new GameObject(Path.GetFileName(path)) { isPlaceholder = true };
                Register(path, go);
                return go;
            }
            var key = type.Name + ":" + path;
            if (!blanks.TryGetValue(key, out found) && !type.IsAbstract)
            {
                found = (Object)Activator.CreateInstance(type, true);
                found.name = path;
                blanks[key] = found;
            }
            return found;
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian
    }

    public static class Application
    {
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string persistentDataPath
        {
            get { return Path.GetFullPath(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "save"); }
        }
        /// <summary>
        /// These values are fixed whatever the machine, unlike Unity, which reads them from the
        /// device and its network.
        /// </summary>
        public static string identifier { get { return "com.example.territory"; } }
        public static bool isMobilePlatform { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxEditor; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; }
        /// <summary>Set once Quit is called; the host ends the program.</summary>
        public static bool quitRequested;

        /// <summary>The device language, from the LANG setting of this machine.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var lang = (Environment.GetEnvironmentVariable("LANG") ?? "en").Split('_', '.', '-')[0].ToLowerInvariant();
                foreach (var c in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
                {
                    SystemLanguage l;
                    if (c.TwoLetterISOLanguageName == lang && Enum.TryParse(c.EnglishName.Split(' ')[0], out l)) return l;
                }
                return lang == "zh" ? SystemLanguage.Chinese : SystemLanguage.English;
            }
        }

        /// <summary>
        /// Only prints the address, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
        public static void Quit() { quitRequested = true; Console.WriteLine("[quit]"); }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed, unlike Unity, which reports the real display or window.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed identifier, the same on every machine, unlike Unity's per-device one.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return "console-device"; } }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Mouse0 = 323 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Keys and one finger, set by the console (the device's screen and keys) for a frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();
        static bool fingerDown, fingerWasDown, fingerNext;
        static Vector2 fingerPos, fingerPrev, fingerPosNext;

        /// <summary>Holds the key down for the next frame.</summary>
        public static void PressKey(KeyCode key) { next.Add(key); }
        /// <summary>Puts the finger at a screen point (down) or lifts it, from the next frame.</summary>
        public static void SetFinger(bool down, Vector2 position) { fingerNext = down; fingerPosNext = position; }

        internal static void BeginFrame()
        {
            pressed.Clear(); pressed.UnionWith(next); next.Clear();
            fingerWasDown = fingerDown; fingerPrev = fingerPos;
            fingerDown = fingerNext; fingerPos = fingerPosNext;
        }
        internal static void Reset() { pressed.Clear(); next.Clear(); fingerDown = fingerWasDown = fingerNext = false; }

        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
        /// <summary>
        /// The button number is ignored, so every button reports the one finger.
        /// </summary>
        public static bool GetMouseButton(int button) { return fingerDown; }
        public static bool GetMouseButtonDown(int button) { return fingerDown && !fingerWasDown; }
        public static Vector3 mousePosition { get { return fingerDown || !fingerWasDown ? fingerPos : fingerPrev; } }
        /// <summary>
        /// At most one touch is ever reported, unlike Unity, which reports each finger on the
        /// screen.
        /// </summary>
        public static int touchCount { get { return fingerDown || fingerWasDown ? 1 : 0; } }
        public static Touch GetTouch(int index)
        {
            var phase = fingerDown && !fingerWasDown ? TouchPhase.Began : !fingerDown ? TouchPhase.Ended
                : fingerPos == fingerPrev ? TouchPhase.Stationary : TouchPhase.Moved;
            return new Touch { position = fingerDown ? fingerPos : fingerPrev, deltaPosition = fingerDown && fingerWasDown ? fingerPos - fingerPrev : Vector2.zero, phase = phase };
        }
    }

    /// <summary>An orthographic camera looking down z, over the 720x1280 screen.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public bool orthographic { get; set; } = true;
        public float aspect { get; set; } = Screen.width / (float)Screen.height;
        public float nearClipPlane { get; set; } = 0.3f;

        public static Camera main
        {
            get
            {
                var all = EngineLoop.SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).ToList();
                // Without a MainCamera tag any active camera is returned, and enabled is not
                // checked, unlike Unity, which returns null when no enabled camera is tagged
                // MainCamera.
                return all.FirstOrDefault(c => c.tag == "MainCamera") ?? all.FirstOrDefault();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            var c = transform.position;
            // Camera rotation, the orthographic flag and aspect are not used: the result is the
            // orthographic mapping for a camera facing along z, with the screen height setting the
            // scale.
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
    }
}
