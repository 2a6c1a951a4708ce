// Stand-in for Unity's Time, Debug, Application, legacy Input, Cursor and LayerMask.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        // One frame is a fixed 1/60 s of real time; fixed steps are 0.02 s of game time.
        internal const double fixedUnscaledFrame = 1.0 / 60.0;
        private static double _time, _frameTime, _fixedTime;
        private static float _deltaTime, _frameDelta;

        public static float time => (float)_time;
        public static double timeAsDouble => _time;
        public static float deltaTime => _deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime => (float)_fixedTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        internal static double frameTimeAsDouble => _frameTime;
        internal static double fixedTimeAsDouble => _fixedTime;

        internal static void BeginFrame(double delta)
        {
            _frameDelta = (float)delta;
            _frameTime += delta;
            _time = _frameTime;
            _deltaTime = _frameDelta;
        }

        // Inside FixedUpdate, time is the fixed step's time and deltaTime is the fixed step, as in Unity.
        internal static void BeginFixedStep()
        {
            _fixedTime += fixedDeltaTime;
            _time = _fixedTime;
            _deltaTime = fixedDeltaTime;
        }

        internal static void EndFixedSteps()
        {
            _time = _frameTime;
            _deltaTime = _frameDelta;
        }

        internal static void Reset()
        {
            _time = _frameTime = _fixedTime = 0;
            _deltaTime = _frameDelta = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Write(message?.ToString() ?? "Null", LogType.Log);
        public static void LogError(object message) => Write(message?.ToString() ?? "Null", LogType.Error);

        public static void LogException(Exception exception)
        {
            string where = exception.StackTrace?.Split('\n')[0].Trim() ?? "";
            Write(exception.GetType().Name + ": " + exception.Message + " " + where, LogType.Exception);
        }

        /// <summary>
        /// Both overloads do nothing in this stub, while Unity draws the line in the editor's Scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        private static void Write(string message, LogType type)
        {
            if (Application.printLogs) Console.WriteLine(message);
            Application.RaiseLog(message, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        /// <summary>Host setting: whether Debug lines go to standard output.</summary>
        public static bool printLogs = true;

        private static string _persistentDataPath;

        // A folder under the user's configuration, as Unity's player uses on Linux; a host may point it elsewhere.
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    _persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "firefighter");
                    Directory.CreateDirectory(_persistentDataPath);
                }
                return _persistentDataPath;
            }
            set { _persistentDataPath = value; Directory.CreateDirectory(value); }
        }

        public static int loadedLevel => SceneManager.GetActiveScene().buildIndex;
        public static void LoadLevel(int index) => SceneManager.LoadScene(index);
        /// <summary>
        /// Only raises quitting in this stub; Unity's player also shuts the application down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();

        internal static void RaiseLog(string message, LogType type) => logMessageReceived?.Invoke(message, "", type);
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl, Mouse0, Mouse1
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _heldLastFrame = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) => _held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => _held.Contains(key) && !_heldLastFrame.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !_held.Contains(key) && _heldLastFrame.Contains(key);

        /// <summary>Host: the keyboard's state for the coming frames.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held) _held.Add(key); else _held.Remove(key);
        }

        internal static void EndFrame()
        {
            _heldLastFrame.Clear();
            _heldLastFrame.UnionWith(_held);
        }

        internal static void Reset()
        {
            _held.Clear();
            _heldLastFrame.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }

    [Serializable]
    public struct LayerMask
    {
        // The project's layer table (Unity keeps it in the tag manager); the host fills the user layers.
        private static readonly string[] _layers = new string[32];

        [SerializeField] private int m_Mask;

        static LayerMask()
        {
            _layers[0] = "Default"; _layers[1] = "TransparentFX"; _layers[2] = "Ignore Raycast"; _layers[4] = "Water"; _layers[5] = "UI";
        }

        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int value) => new LayerMask { m_Mask = value };

        public static int NameToLayer(string layerName) => Array.IndexOf(_layers, layerName);

        /// <summary>Host: names a user layer in the project's layer table.</summary>
        public static void SetLayerName(int layer, string layerName) => _layers[layer] = layerName;
    }
}
