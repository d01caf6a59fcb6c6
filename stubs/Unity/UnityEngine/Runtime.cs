// Stand-in for Unity's runtime services: Time, Debug (prints to standard output), Application, PlayerPrefs
// (kept in a file under Application.persistentDataPath), Screen, Input (fed by StandInInput), SystemInfo,
// the inspector attributes and the yield instructions. Not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = 1f / 60f;
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; } = 1f / 60f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get; internal set; }
        /// <summary>
        /// timeSinceLevelLoad just mirrors time here, so it is not reset when a scene loads, unlike
        /// Unity.
        /// </summary>
        public static float timeSinceLevelLoad => time;
        public static int frameCount { get; internal set; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static bool isDebugBuild => true;
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));

        public static void LogException(Exception exception)
        {
            // Also records the exception in StandInLoop.Exceptions, and prints at most five stack
            // lines joined on one line, whereas Unity logs the full trace.
            StandInLoop.Log(exception);
            var at = string.Join(" < ", (exception.StackTrace ?? "").Split('\n').Take(5).Select(l => l.Trim()));
            Console.WriteLine($"Exception: {exception.GetType().Name}: {exception.Message} {at}");
        }

        /// <summary>
        /// DrawLine and DrawRay draw nothing in this stub; in Unity they show lines in the Scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public static class Application
    {
        private static string _dataPath;

        /// <summary>The folder PlayerPrefs and the scripts' files live in; the host or a test sets it.</summary>
        public static string persistentDataPath
        {
            get => _dataPath ?? (_dataPath = Path.Combine(Path.GetTempPath(), "unity-standin"));
            // Unlike Unity's read-only persistentDataPath, this one can be set, and setting it
            // drops the cached PlayerPrefs so they are read again from the new folder.
            set { _dataPath = value; PlayerPrefs.Reload(); }
        }

        public static string dataPath => persistentDataPath;
        public static string temporaryCachePath => Path.GetTempPath();
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isMobilePlatform => false;
        public static bool isPlaying => true;
        public static string version { get; set; } = "1.0";
        public static string productName { get; set; } = "Game";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string absoluteURL => "";
        public static bool isQuitting { get; private set; }
        /// <summary>
        /// OpenURL and Quit only log a line (Quit also sets isQuitting), and the process keeps
        /// running, unlike a Unity player.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        public static void Quit() { isQuitting = true; Debug.Log("Application.Quit"); }
        public static void Quit(int exitCode) => Quit();
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> _values;
        private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        internal static void Reload() => _values = null;

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (_values != null) return _values;
                _values = File.Exists(FilePath)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                    : new Dictionary<string, JsonElement>();
                return _values;
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            // Every Set writes the whole file straight away, whereas Unity keeps changes in memory
            // until Save or quit.
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public static class Screen
    {
        /// <summary>
        /// width and height have fixed defaults and can be set here; Unity's are read-only and
        /// report the real window.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi => 96f;
        public static bool fullScreen { get; set; }
        public static Rect safeArea => new Rect(0, 0, width, height);
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; }
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; fullScreen = fullscreen; }
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        public static string deviceModel => "StandIn";
        public static string deviceName => Environment.MachineName;
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string operatingSystem => Environment.OSVersion.ToString();
        /// <summary>
        /// deviceUniqueIdentifier is the machine name here, not an id from the device's hardware.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName;
        public static int systemMemorySize => 24000;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> Up = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool anyKey => Held.Count > 0;
        public static bool anyKeyDown => Down.Count > 0;
        public static int touchCount => 0;
        public static bool GetKey(KeyCode key) => Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Up.Contains(key);
        public static bool GetMouseButton(int button) => Held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => Down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => Up.Contains(KeyCode.Mouse0 + button);
        /// <summary>
        /// GetAxis returns the raw value with no smoothing, unlike Unity's sensitivity and gravity
        /// ramp. Only Horizontal and Vertical are mapped to keys, and any other axis name gives 0.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        public static float GetAxisRaw(string axisName)
        {
            if (axisName == "Horizontal") return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0);
            if (axisName == "Vertical") return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1 : 0);
            return 0;
        }

        internal static void EndFrame() { Down.Clear(); Up.Clear(); }
    }

    /// <summary>Stand-in only: the keyboard and mouse the tests and the host press (there is no device here).
    /// A press is seen by GetKeyDown in the next frame that runs.</summary>
    public static class StandInInput
    {
        public static void Press(KeyCode key) { if (Input.Held.Add(key)) Input.Down.Add(key); }
        public static void Release(KeyCode key) { if (Input.Held.Remove(key)) Input.Up.Add(key); }
        public static void MoveMouse(Vector3 position) => Input.mousePosition = position;
    }

    // ---- inspector and serialization attributes (no effect here but SerializeField, read by Instantiate) ----
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeReference : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class MinAttribute : Attribute { public MinAttribute(float min) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteAlways : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Class)] public class DefaultExecutionOrder : Attribute { public DefaultExecutionOrder(int order) { } }
    [AttributeUsage(AttributeTargets.Method)] public class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

    // ---- yield instructions ----
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float Seconds; public WaitForSeconds(float seconds) { Seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        internal readonly float Seconds;
        private readonly float _until;
        public WaitForSecondsRealtime(float time) { Seconds = time; _until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < _until;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;
        public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting => !_predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;
        public WaitWhile(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting => _predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        private bool _done;
        public bool isDone { get => _done; internal set { _done = value; if (value) completed?.Invoke(this); } }
        public virtual float progress => _done ? 1f : 0f;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
    }
}
