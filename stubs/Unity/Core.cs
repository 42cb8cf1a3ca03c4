// Stand-in for Unity's engine (UnityEngine): time, input, screen, application, prefs, maths and the
// other static services, in the plainest form that the game's scripts need.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime;
        public static float timeScale = 1;
    }

    public enum KeyCode { Escape, Space, D }

    public class Gyroscope
    {
        public bool enabled;
        public Vector3 rotationRateUnbiased;
    }

    public static class Input
    {
        static readonly HashSet<string> keys = new HashSet<string>();
        static bool mouseDown, mouseUp;
        public static Vector3 mousePosition;
        public static readonly Gyroscope gyro = new Gyroscope();

        // A pressed key is down and up in the same frame: the next one.
        internal static void Press(string key) { keys.Add(key.ToLowerInvariant()); }
        internal static void Pointer(float x, float y, bool down)
        {
            mousePosition = new Vector3(x, y, 0);
            if (down) mouseDown = true; else mouseUp = true;
        }
        internal static void EndFrame() { keys.Clear(); mouseDown = mouseUp = false; }
        internal static void Clear() { EndFrame(); mousePosition = new Vector3(0, 0, 0); gyro.rotationRateUnbiased = new Vector3(0, 0, 0); }

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key.ToString().ToLowerInvariant()); }
        public static bool GetKeyDown(string key) { return keys.Contains(key.ToLowerInvariant()); }
        public static bool GetKeyUp(KeyCode key) { return GetKeyDown(key); }
        /// <summary>
        /// Only the left button (0) is tracked, so buttons 1 and 2, which Unity also reports,
        /// always give false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        public static int width, height;
        public static int sleepTimeout;

        static Screen() { Load(); }
        /// <summary>The screen size from UNITY_SCREEN (WIDTHxHEIGHT), 1080x1920 by default.</summary>
        internal static void Load()
        {
            string size = Environment.GetEnvironmentVariable("UNITY_SCREEN");
            string[] wh = (string.IsNullOrEmpty(size) ? "1080x1920" : size).Split('x');
            width = int.Parse(wh[0]);
            height = int.Parse(wh[1]);
        }
    }

    public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>
        /// A settable field that starts at Android, where Unity's read-only property reports the
        /// platform the player is actually running on.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string loadedLevelName = string.Empty;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_DATA");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void LoadLevel(string name) { Host.LoadLevelAtEndOfFrame(name); }
        public static void Quit() { Host.QuitRequested = true; }
        /// <summary>
        /// Only writes the address to the console, where Unity opens it in the browser or in the
        /// app that handles it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { string id = Environment.GetEnvironmentVariable("UNITY_DEVICE_ID"); return string.IsNullOrEmpty(id) ? Environment.MachineName : id; }
        }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }

    public static class Caching
    {
        /// <summary>
        /// Gives the free space of the drive that holds the data folder, where Unity reports the
        /// unused part of its cache's space budget.
        /// </summary>
        public static long spaceFree { get { return new DriveInfo(Application.persistentDataPath).AvailableFreeSpace; } }
        /// <summary>
        /// Clears nothing and always reports success, where Unity deletes the cached bundles.
        /// </summary>
        public static bool CleanCache() { return true; }
    }

    public static class Debug
    {
        public static readonly List<string> Logs = new List<string>();
        public static void Log(object message)
        {
            string line = message == null ? "Null" : message.ToString();
            Logs.Add(line);
            Console.WriteLine(line);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        internal static void Load()
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }
        static Dictionary<string, string> Values { get { if (values == null) Load(); return values; } }
        /// <summary>
        /// Each set rewrites the JSON file at once, where Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; File.WriteAllText(FilePath, JsonSerializer.Serialize(values)); }
        static string Get(string key, char type)
        {
            return Values.TryGetValue(key, out string v) && v[0] == type ? v.Substring(2) : null;
        }

        public static void SetString(string key, string value) { Set(key, "s:" + value); }
        public static void SetInt(string key, int value) { Set(key, "i:" + value); }
        public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static string GetString(string key) { return Get(key, 's') ?? string.Empty; }
        public static int GetInt(string key) { string v = Get(key, 'i'); return v == null ? 0 : int.Parse(v); }
        public static float GetFloat(string key) { string v = Get(key, 'f'); return v == null ? 0 : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) File.WriteAllText(FilePath, JsonSerializer.Serialize(values)); }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Host.assets.TryGetValue(path, out Object asset);
            return asset;
        }
        /// <summary>
        /// Does nothing, where Unity frees assets that nothing references.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int Min(int a, int b) { return Math.Min(a, b); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForEndOfFrame : YieldInstruction { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    /// <summary>Plain rotation: it keeps the Euler angles it was given, each in [0, 360).</summary>
    public struct Quaternion
    {
        Vector3 euler;
        public static Quaternion identity { get { return new Quaternion(); } }
        public Vector3 eulerAngles { get { return euler; } }
        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { euler = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };
        }
        static float Wrap(float a) { a %= 360; return a < 0 ? a + 360 : a; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
        public static Color green { get { return new Color(0, 1, 0, 1); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }
}

// Only named by a using directive in src/.
namespace UnityEngine.SceneManagement { }
