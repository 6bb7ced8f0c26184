// Stand-in for the Unity engine's runtime services (Time, Input, Application, Screen,
// QualitySettings, Debug, TextAsset, the serialization attributes): they keep what the game
// sets and answer from what the host gives. Not a player: nothing is drawn or read from devices.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Keeps what the game sets and what the host feeds in. The host calls advance once per frame,
    /// which steps Time by the fixed frame time and moves Input's queued keys (s_next) into the
    /// held set. The previous held set is kept for GetKeyDown and GetKeyUp, and reset restores the
    /// defaults.
    /// </summary>
    public static class Time
    {
        internal static float s_frameTime = 1f / 60f;

        /// <summary>
        /// This stub always returns the fixed frame time, while Unity scales deltaTime by
        /// Time.timeScale.
        /// </summary>
        public static float deltaTime { get { return s_frameTime; } }
        public static float unscaledDeltaTime { get { return s_frameTime; } }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void advance()
        {
            frameCount++;
            time += deltaTime;
            unscaledTime += s_frameTime;
        }

        internal static void reset()
        {
            s_frameTime = 1f / 60f;
            time = 0;
            unscaledTime = 0;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        None = 0, Space = 32, Escape = 27,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad2 = 258, Keypad4 = 260, Keypad6 = 262, Keypad8 = 264,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3,
        Joystick1Button4, Joystick1Button5, Joystick1Button6, Joystick1Button7,
    }

    public static class Input
    {
        private static HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_last = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> s_next = new HashSet<KeyCode>();
        internal static Dictionary<string, float> s_axes = new Dictionary<string, float>();
        internal static string[] s_joysticks = new string[0];

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_held.Contains(key) && !s_last.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !s_held.Contains(key) && s_last.Contains(key); }

        public static float GetAxis(string name)
        {
            float v;
            return s_axes.TryGetValue(name, out v) ? v : 0f;
        }

        /// <summary>
        /// This stub returns the same value as GetAxis, unlike Unity, where GetAxis is smoothed and
        /// GetAxisRaw is not.
        /// </summary>
        public static float GetAxisRaw(string name) { return GetAxis(name); }

        public static string[] GetJoystickNames() { return (string[])s_joysticks.Clone(); }

        internal static void advance()
        {
            s_last = s_held;
            s_held = new HashSet<KeyCode>(s_next);
        }

        internal static void reset()
        {
            s_held.Clear();
            s_last.Clear();
            s_next.Clear();
            s_axes.Clear();
            s_joysticks = new string[0];
        }
    }

    public static class Application
    {
        internal static bool s_quit;

        public static int targetFrameRate { get; set; } = -1;
        public static string streamingAssetsPath { get { return Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets"); } }

        public static void Quit() { s_quit = true; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; }

        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }

        internal static void reset() { SetResolution(1920, 1080, false); }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
        private static int s_level;

        public static int GetQualityLevel() { return s_level; }
        public static void SetQualityLevel(int index) { s_level = index; }

        internal static void reset() { s_level = 0; vSyncCount = 0; }
    }

    public class Logger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        public static Logger unityLogger { get; } = new Logger();

        public static void Log(object message)
        {
            if (unityLogger.logEnabled) Console.Error.WriteLine(message);
        }

        public static void Log(object message, Object context) { Log(message); }

        public static void LogError(object message)
        {
            if (unityLogger.logEnabled) Console.Error.WriteLine("Error: " + message);
        }

        public static void LogError(object message, Object context) { LogError(message); }

        /// <summary>
        /// This stub draws nothing, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_bytes;

        public TextAsset(byte[] bytes) { m_bytes = bytes; }

        public byte[] bytes { get { return m_bytes; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(m_bytes); } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MultilineAttribute : Attribute
    {
        public MultilineAttribute() { }
        public MultilineAttribute(int lines) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
