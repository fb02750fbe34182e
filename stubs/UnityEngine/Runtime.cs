// Stand-in for Unity's runtime services: Time, Input, Random, Application, Screen, Debug, PlayerPrefs (kept in
// a file under Application.persistentDataPath), JsonUtility (serialized fields only, through Newtonsoft.Json),
// ScriptableObject and the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return Host.time; } }
        /// <summary>
        /// Always 0.02 here, also inside FixedUpdate, while Unity reports the measured frame time.
        /// </summary>
        public static float deltaTime { get { return Host.FrameTime; } }
        public static float unscaledTime { get { return Host.time; } }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Host.keys.Contains(key); }
    }

    public static class Random
    {
        /// <summary>Max excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : Host.random.Next(min, max); }

        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)(Host.random.Next(0, 1 << 24) / (double)((1 << 24) - 1));
        }
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static RuntimePlatform platform { get { return Host.Platform; } }
        public static string productName { get { return "Snake Color Run"; } }
        public static string version { get { return "1.0"; } }
        public static string persistentDataPath { get { return Host.DataPath; } }
        public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }
        /// <summary>
        /// Only sets a flag that stops Host.Run; the app keeps running, and no quit message is
        /// sent, unlike Unity.
        /// </summary>
        public static void Quit() { Host.QuitRequested = true; }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static float dpi { get { return 420; } }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static Logger logger { get; } = new Logger();

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }

        static void Write(string level, object message)
        {
            if (logger.logEnabled) Console.Error.WriteLine(level + message);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();

        /// <summary>
        /// Prefs are a JSON file written only when Save is called, while Unity uses the platform's
        /// own store and also saves on quit.
        /// </summary>
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Load()
        {
            values = File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }

        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented)); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void SetInt(string key, int value) { values[key] = value.ToString(); }
        public static string GetString(string key) { return values.TryGetValue(key, out var v) ? v : ""; }
    }

    public static class JsonUtility
    {
        sealed class SerializedFields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return Object.SerializedFields(objectType).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new SerializedFields(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (!string.IsNullOrEmpty(json)) JsonConvert.PopulateObject(json, objectToOverwrite, settings);
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only constructs the object; Unity also sends Awake and OnEnable to a new
        /// ScriptableObject.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }
}

namespace UnityEngine.Serialization
{
    /// <summary>Named by the scripts' usings only.</summary>
    public sealed class FormerlySerializedAsAttribute : System.Attribute { }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Named by the scripts' usings only.</summary>
    public static class SceneManager { }
}
