// Stand-in for the Unity engine's static services (Debug, Time, Input, Screen, Application, PlayerPrefs, SystemInfo, Resources, Handheld, Ping, JsonUtility, Android interop).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message?.ToString() ?? "Null");
        public static void LogError(object message) => Log(message);
        public static void LogError(object message, Object context) => Log(message);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at one thirtieth of a second, unlike Unity, where it is the length of the last
        /// frame.
        /// </summary>
        public static float deltaTime => 1 / 30f;
        public static float timeSinceLevelLoad => Host.Time - Host.levelLoadTime;
    }

    public enum KeyCode { Escape = 27, Home = 278, Menu = 319 }

    public enum TouchPhase { Began, Moved }

    public struct Touch
    {
        public Vector2 position { get; }
        public Vector2 deltaPosition { get; }
        public TouchPhase phase { get; }
    }

    public static class Input
    {
        /// <summary>
        /// This is always the screen centre, touches are always empty and GetMouseButtonDown is
        /// always false, unlike Unity's live pointer input.
        /// </summary>
        public static Vector3 mousePosition => new Vector3(Screen.width / 2, Screen.height / 2, 0);
        public static Touch[] touches => new Touch[0];
        public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => false;
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? Host.axes.x : axisName == "Mouse Y" ? Host.axes.y : 0;
    }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        public static bool runInBackground { get; set; }
        public static bool isEditor => false;
        public static string persistentDataPath => Directory.CreateDirectory(Host.DataDir).FullName;
        public static void Quit() => Host.QuitRequested = true;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device_id");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file).Trim();
            }
        }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> data;

        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
                        data[kv.Key] = kv.Value.ValueKind == JsonValueKind.String ? kv.Value.GetString()
                            : kv.Value.TryGetInt32(out int i) && !kv.Value.GetRawText().Contains('.') ? (object)i : kv.Value.GetSingle();
                return data;
            }
        }

        static void Set(string key, object value)
        {
            // Each Set writes the file at once, unlike Unity, which keeps changes in memory until
            // Save or quit.
            Data[key] = value;
            Save();
        }

        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static int GetInt(string key) => Data.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static float GetFloat(string key) => Data.TryGetValue(key, out object v) ? v is float f ? f : v is int i ? i : 0 : 0;
        public static string GetString(string key) => Data.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
    }

    public static class Resources
    {
        public static Object Load(string path) => Host.LoadPrefab(path);
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("[Vibrate]");
    }

    public sealed class Ping
    {
        public Ping(string address) { }
        /// <summary>
        /// Done at once and the address is ignored, unlike Unity, which waits for a reply.
        /// </summary>
        public bool isDone => true;
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => obj == null || obj is string ? "{}" : JsonSerializer.Serialize(obj, new JsonSerializerOptions { IncludeFields = true });
    }

    public class AndroidJavaObject
    {
        string text;

        public AndroidJavaObject(string className, params object[] args) { text = className; }

        public override string ToString() => text;

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            // No Java method runs, unlike Unity: the call is only appended to text, and this
            // object is returned cast to the requested type.
            text += "." + methodName + "(" + string.Join(", ", args) + ")";
            return (ReturnType)(object)this;
        }

        public void Call(string methodName, params object[] args) =>
            Console.WriteLine("[Android] " + text + "." + methodName + "(" + string.Join(", ", args) + ")");

        public FieldType GetStatic<FieldType>(string fieldName) =>
            typeof(FieldType) == typeof(string) ? (FieldType)(object)fieldName : (FieldType)(object)new AndroidJavaObject(text + "." + fieldName);

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => Call<ReturnType>(methodName, args);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
