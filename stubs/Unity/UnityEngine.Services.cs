// Stand-in for the Unity engine: the player's services (Debug, Time, PlayerPrefs, JsonUtility,
// Application, Screen, SystemInfo, Handheld, Input, Resources, WWW, Network).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Debug
    {
        static string Text(object m) { return m == null ? "Null" : m.ToString(); }
        /// <summary>
        /// In this stub a message is printed only while StandInEngine.LogEnabled is set, unlike
        /// Unity, whose player writes every Log call to its log.
        /// </summary>
        public static void Log(object message) { if (StandInEngine.LogEnabled) Console.WriteLine(Text(message)); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + Text(message)); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        /// <summary>True in a development build (CARDGAME_DEBUG_BUILD=1); else this is the release player.</summary>
        public static bool isDebugBuild { get { return Environment.GetEnvironmentVariable("CARDGAME_DEBUG_BUILD") == "1"; } }
    }

    /// <summary>Game time advances by StandInEngine.FrameTime at the end of each frame.</summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get { return StandInEngine.FrameTime * timeScale; } }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
    }

    /// <summary>Kept as a JSON object in StandInEngine.PrefsFile, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        internal static string File { get; private set; }

        internal static void Open(string path)
        {
            File = Path.GetFullPath(path ?? Environment.GetEnvironmentVariable("CARDGAME_PREFS") ?? "playerprefs.json");
            values = new Dictionary<string, object>();
            if (!System.IO.File.Exists(File)) return;
            foreach (var p in JObject.Parse(System.IO.File.ReadAllText(File)).Properties())
                values[p.Name] = p.Value.Type == JTokenType.Integer ? (object)(int)p.Value : p.Value.Type == JTokenType.Float ? (object)(float)p.Value : (string)p.Value;
        }
        static Dictionary<string, object> Values { get { if (values == null) Open(null); return values; } }
        static void Set(string key, object value) { Values[key] = value; Save(); }
        static T Get<T>(string key, T defaultValue) { return Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void Save() { var v = Values; System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(v, Formatting.Indented)); }
    }

    /// <summary>Unity's JSON rules: public and [SerializeField] fields (no properties), nested types
    /// only when [Serializable], arrays and lists, enums as numbers, no dictionaries; reading
    /// ignores unknown keys and leaves missing fields as they are.</summary>
    public static class JsonUtility
    {
        sealed class UnityRules : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type objectType)
            {
                return typeof(IDictionary).IsAssignableFrom(objectType) ? CreateObjectContract(objectType) : base.CreateContract(objectType);
            }
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var list = new List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Serializable(f.FieldType)));
                return list;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                p.ValueProvider = new NullAsEmpty(p.ValueProvider, ((FieldInfo)member).FieldType);
                return p;
            }
        }

        /// <summary>Like Unity, writes a null string as "", a null list as [] and a null class as {}.</summary>
        sealed class NullAsEmpty : IValueProvider
        {
            readonly IValueProvider inner; readonly Type type;
            public NullAsEmpty(IValueProvider inner, Type type) { this.inner = inner; this.type = type; }
            public void SetValue(object target, object value) { inner.SetValue(target, value); }
            public object GetValue(object target)
            {
                return inner.GetValue(target) ?? (type == typeof(string) ? "" : typeof(IList).IsAssignableFrom(type) ? (object)new JArray() : new JObject());
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t.GetGenericArguments()[0]);
            return !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !t.IsGenericType
                && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);
        }
        static bool Element(Type e) { return !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && Serializable(e); }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityRules(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            return obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject(json, type, settings);
        }
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// These are fixed values in this stub, unlike Unity, where they report the version, bundle
        /// identifier and platform of the build that is running.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.cardgame.app"; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        /// <summary>NotReachable when CARDGAME_OFFLINE=1.</summary>
        public static NetworkReachability internetReachability
        {
            get { return Environment.GetEnvironmentVariable("CARDGAME_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }
        /// <summary>./StreamingAssets under the current folder.</summary>
        public static string streamingAssetsPath { get { return Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets"); } }
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
        /// <summary>
        /// In this stub Quit only sets StandInEngine.QuitRequested and prints a line, unlike Unity,
        /// where the player starts shutting down.
        /// </summary>
        public static void Quit() { StandInEngine.QuitRequested = true; Console.WriteLine("Application.Quit"); }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1200 by 800 in this stub, whatever the window is, unlike
        /// Unity, which reports the real display size.
        /// </summary>
        public static int width { get { return 1200; } }
        public static int height { get { return 800; } }
    }

    public static class SystemInfo
    {
        /// <summary>CARDGAME_DEVICE_ID, else a fixed id.</summary>
        public static string deviceUniqueIdentifier { get { return Environment.GetEnvironmentVariable("CARDGAME_DEVICE_ID") ?? "standin-device-0001"; } }
        public static string deviceModel { get { return "Stand-in Device"; } }
        public static string operatingSystem { get { return "Android OS (stand-in)"; } }
    }

    public static class Handheld { public static void Vibrate() { Console.WriteLine("Vibrate"); } }

    public static class Input { public static Vector3 mousePosition { get { return StandInEngine.MousePosition; } } }

    /// <summary>Registered resources first (StandInEngine.RegisterResource; LoadAll takes those at
    /// the path and under it, as a folder); else blank placeholders for sprites, audio clips and
    /// textures; else null.</summary>
    public static class Resources
    {
        public static Object Load(string path) { return StandInEngine.LoadResource(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)StandInEngine.LoadResource(path, typeof(T)); }
        public static T[] LoadAll<T>(string path) where T : Object { return StandInEngine.LoadAllResources<T>(path); }
        /// <summary>
        /// In this stub nothing is freed and the operation is already done when it is returned,
        /// unlike Unity, where the unloading runs over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    /// <summary>file:// URLs are read from the file; there is no network here, so any other URL
    /// answers the error "no network".</summary>
    public class WWW : CustomYieldInstruction
    {
        public string url { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        /// <summary>
        /// The file is read in the constructor, so in this stub a request is finished as soon as it
        /// exists, unlike Unity's WWW, which completes asynchronously.
        /// </summary>
        public bool isDone { get { return true; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture
        {
            // This stub gives null when there is an error or the bytes are not PNG or JPEG, unlike
            // Unity, which gives back a small question-mark image for data that is not an image.
            get { var t = new Texture2D(1, 1); return error == null && t.LoadImage(bytes) ? t : null; }
        }

        public WWW(string url)
        {
            this.url = url;
            if (!url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) { error = "no network"; return; }
            try { bytes = System.IO.File.ReadAllBytes(Uri.UnescapeDataString(url.Substring(7))); }
            catch (Exception e) { error = e.Message; }
        }
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    public enum ConnectionTesterStatus
    {
        Error = -2, Undetermined = -1, PrivateIPNoNATPunchthrough = 0, PrivateIPHasNATPunchThrough = 1, PublicIPIsConnectable = 2,
        PublicIPPortBlocked = 3, PublicIPNoServerStarted = 4, LimitedNATPunchthroughPortRestricted = 5, LimitedNATPunchthroughSymmetric = 6,
        NATpunchthroughFullCone = 7, NATpunchthroughAddressRestrictedCone = 8
    }

    public static class Network
    {
        /// <summary>No NAT test can be run here: answers Error ("problem determining NAT capabilities").</summary>
        public static ConnectionTesterStatus TestConnection() { return ConnectionTesterStatus.Error; }
    }
}
