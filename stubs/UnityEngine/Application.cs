// Stand-in for Unity's application services: Application, saved-file folder, JsonUtility, Screen, Cursor, Debug, the keyboard/gamepad Input, scenes, and the inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string version = "1.0";
        internal static bool quitting;
        public static bool isQuitting { get { return quitting; } }
        // The saved-file folder: the environment variable UNITY_PERSISTENT_DATA_PATH, else a folder under the user's data folder.
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "GamesGraphicsAndMedia");
                System.IO.Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>
        /// Only raises the flag that Engine.Run stops on; Unity's Application.Quit ends the player,
        /// and is ignored in the editor.
        /// </summary>
        public static void Quit() { quitting = true; }
        internal static void Reset() { quitting = false; targetFrameRate = -1; }
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        static int hz = 60; // the refresh rate that the screen was set to
        public static FullScreenMode fullScreenMode = FullScreenMode.FullScreenWindow;
        public static bool fullScreen { get { return fullScreenMode != FullScreenMode.Windowed; } set { fullScreenMode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed; } }
        /// <summary>
        /// A fixed list of three 60 Hz modes; Unity lists the modes the monitor supports.
        /// </summary>
        public static Resolution[] resolutions = Defaults();
        static Resolution[] Defaults()
        {
            return new[] { new Resolution { width = 1280, height = 720, refreshRate = 60 }, new Resolution { width = 1600, height = 900, refreshRate = 60 }, new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
        }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = hz }; } }
        /// <summary>
        /// Width, height and mode change at once here; Unity applies a resolution change only when
        /// the current frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool full, int refreshRate) { width = w; height = h; fullScreen = full; hz = refreshRate; }
        internal static void Reset() { width = 1920; height = 1080; hz = 60; fullScreenMode = FullScreenMode.FullScreenWindow; resolutions = Defaults(); }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        /// <summary>
        /// The context is dropped here; Unity's log entry links to it.
        /// </summary>
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        /// <summary>
        /// Draws nothing; Unity draws the ray in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Mouse0, Mouse1
    }

    // The keyboard and gamepad: the example and the tests press and release through the setters; down and up hold for the one frame after the change.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>(), pending = new HashSet<string>();
        static HashSet<string> wasHeld = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), pendingKeys = new HashSet<KeyCode>();

        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetButton(string name, bool pressed) { if (pressed) pending.Add(name); else pending.Remove(name); }
        public static void SetKey(KeyCode key, bool pressed) { if (pressed) pendingKeys.Add(key); else pendingKeys.Remove(key); }
        internal static void Reset() { axes.Clear(); held.Clear(); pending.Clear(); wasHeld.Clear(); down.Clear(); up.Clear(); keys.Clear(); pendingKeys.Clear(); }

        internal static void BeginFrame()
        {
            down = new HashSet<string>(pending.Where(p => !held.Contains(p)));
            up = new HashSet<string>(held.Where(h => !pending.Contains(h)));
            held.Clear(); held.UnionWith(pending);
            keys.Clear(); keys.UnionWith(pendingKeys);
        }

        /// <summary>
        /// An axis never set reads 0, and a set value is read at once. Unity throws for an axis
        /// name not set up in the input settings, and for keys it eases GetAxis toward the value.
        /// </summary>
        public static float GetAxis(string name) { return axes.TryGetValue(name, out var v) ? v : 0; }
        public static float GetAxisRaw(string name) { var v = GetAxis(name); return v > 0 ? 1 : v < 0 ? -1 : 0; }
        /// <summary>
        /// An unknown button name reads false here; Unity throws an ArgumentException for a button
        /// that is not set up.
        /// </summary>
        public static bool GetButton(string name) { return held.Contains(name); }
        public static bool GetButtonDown(string name) { return down.Contains(name); }
        public static bool GetButtonUp(string name) { return up.Contains(name); }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
    }

    // JSON over public and [SerializeField] fields, enums as numbers, nested [Serializable] types, as Unity's JsonUtility.
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var node = Write(obj, obj.GetType(), 0);
            return node.ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            var obj = Activator.CreateInstance(type, true);
            Read(JsonNode.Parse(json) as JsonObject, obj);
            return obj;
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var list = new List<FieldInfo>();
            for (; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly));
            return list;
        }
        static bool Serializable(Type t) { return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || t.IsDefined(typeof(SerializableAttribute)) || typeof(Object).IsAssignableFrom(t); }

        static JsonNode Write(object v, Type type, int depth)
        {
            if (v == null) return type == typeof(string) ? JsonValue.Create("") : null;
            if (type.IsEnum) return JsonValue.Create(Convert.ToInt64(v));
            if (v is bool b) return JsonValue.Create(b);
            if (v is string s) return JsonValue.Create(s);
            if (v is float f) return JsonValue.Create(f);
            if (v is double d) return JsonValue.Create(d);
            if (type.IsPrimitive) return JsonValue.Create(Convert.ToInt64(v));
            if (v is Object o) return new JsonObject { ["instanceID"] = o.GetInstanceID() };
            if (v is IList list)
            {
                var elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var arr = new JsonArray();
                foreach (var e in list) arr.Add(Write(e, elem, depth + 1));
                return arr;
            }
            var obj = new JsonObject();
            if (depth > 10) return obj;
            foreach (var field in Fields(type))
                if (Serializable(field.FieldType)) obj[field.Name] = Write(field.GetValue(v), field.FieldType, depth + 1);
            return obj;
        }

        static void Read(JsonObject json, object target)
        {
            if (json == null) return;
            foreach (var field in Fields(target.GetType()))
                if (json.TryGetPropertyValue(field.Name, out var node) && node != null)
                    field.SetValue(target, Value(node, field.FieldType, field.GetValue(target)));
        }

        static object Value(JsonNode node, Type type, object current)
        {
            if (type == typeof(string)) return node.GetValue<JsonElement>().ValueKind == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
            if (type == typeof(bool)) return node.GetValue<bool>();
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<long>());
            if (type == typeof(float)) return (float)node.GetValue<double>();
            if (type == typeof(double)) return node.GetValue<double>();
            if (type.IsPrimitive) return Convert.ChangeType(node.GetValue<double>(), type, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(type)) return current;
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = ((JsonArray)node).Select(n => Value(n, elem, null)).ToList();
                if (type.IsArray) { var a = Array.CreateInstance(elem, items.Count); for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i); return a; }
                var l = (IList)Activator.CreateInstance(type);
                foreach (var i in items) l.Add(i);
                return l;
            }
            var obj = current ?? Activator.CreateInstance(type, true);
            Read(node as JsonObject, obj);
            return obj;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t, Type t2) { m_Type0 = t; m_Type1 = t2; }
        public RequireComponent(Type t, Type t2, Type t3) { m_Type0 = t; m_Type1 = t2; m_Type2 = t3; }
    }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// The header text is dropped; Unity keeps it in the attribute's header field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "" };
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return new AsyncOperation(sceneName); }
        internal static void Activate(string name)
        {
            active = new Scene { name = name };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
            AsyncOperation.Loaded(name);
        }
        internal static void Reset() { active = new Scene { name = "" }; sceneLoaded = null; AsyncOperation.pendingOps.Clear(); }
    }
}

namespace UnityEngine
{
    // A scene load that goes ahead once allowSceneActivation is true.
    public class AsyncOperation : YieldInstruction
    {
        internal static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        internal readonly string scene;
        public bool allowSceneActivation = true;
        public bool isDone { get; private set; }
        public int priority;
        internal AsyncOperation(string scene) { this.scene = scene; pendingOps.Add(this); }
        internal static string Next() { return pendingOps.FirstOrDefault(o => o.allowSceneActivation)?.scene; }
        internal static void Loaded(string name)
        {
            foreach (var op in pendingOps.Where(o => o.allowSceneActivation && o.scene == name).ToList()) { op.isDone = true; pendingOps.Remove(op); }
        }
    }
}
