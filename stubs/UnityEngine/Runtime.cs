// Stand-in for the Unity engine's runtime services: Time, Input and Touch, Random, Application, Screen,
// QualitySettings, AudioListener, Handheld and Debug. The host (StandIn.Host) sets what a device would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        static float _timeScale = 1f;

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = Math.Max(0f, value); }
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = smoothDeltaTime = time = 0f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
            _timeScale = 1f;
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32
    }

    public class Input
    {
        internal static Touch[] currentTouches = new Touch[0];
        internal static readonly HashSet<string> heldKeys = new HashSet<string>();
        internal static readonly HashSet<KeyCode> pressedKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<int> heldButtons = new HashSet<int>();
        internal static Vector3 mouse;

        public static int touchCount { get { return currentTouches.Length; } }
        public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }
        public static Vector3 mousePosition { get { return mouse; } }

        public static Touch GetTouch(int index)
        {
            return currentTouches[index];
        }

        public static bool GetKey(string name)
        {
            return heldKeys.Contains(name);
        }

        /// <summary>True only during the frame in which the key went down.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return pressedKeys.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return heldButtons.Contains(button);
        }

        internal static void EndFrame()
        {
            pressedKeys.Clear();
        }

        internal static void Reset()
        {
            currentTouches = new Touch[0];
            heldKeys.Clear();
            pressedKeys.Clear();
            heldButtons.Clear();
            mouse = Vector3.zero;
        }
    }

    public static class Random
    {
        /// <summary>
        /// The fixed seed of 0 makes every run draw the same numbers, while Unity seeds its
        /// generator from an arbitrary value at startup.
        /// </summary>
        internal static System.Random generator = new System.Random(0);

        /// <summary>The upper bound is excluded, like Unity's int Range.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        /// <summary>
        /// NextDouble never returns 1, so the range here is [0, 1), whereas Unity's Random.value
        /// includes 1.
        /// </summary>
        public static float value { get { return (float)generator.NextDouble(); } }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath { get; internal set; } = string.Empty;
        /// <summary>
        /// Always 1.0 in this stub; Unity returns the version set in the player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static int targetFrameRate { get; set; } = -1;
    }

    public sealed class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public sealed class QualitySettings
    {
        internal static int level;

        public static float shadowDistance { get; set; }

        /// <summary>
        /// Only the index is stored; Unity also applies that level's settings, such as
        /// shadowDistance.
        /// </summary>
        public static void SetQualityLevel(int index)
        {
            level = index;
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public enum AndroidActivityIndicatorStyle
    {
        DontShow = -1,
        Large = 0,
        Inversed = 1,
        Small = 2,
        InversedSmall = 3
    }

    /// <summary>The device's busy spinner: only its state is kept.</summary>
    public class Handheld
    {
        internal static AndroidActivityIndicatorStyle style = AndroidActivityIndicatorStyle.DontShow;
        internal static bool activityIndicatorShown;

        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style)
        {
            Handheld.style = style;
        }

        public static void StartActivityIndicator()
        {
            activityIndicatorShown = true;
        }

        public static void StopActivityIndicator()
        {
            activityIndicatorShown = false;
        }
    }

    /// <summary>Each call prints one line with its level; the host keeps the lines.</summary>
    public class Debug
    {
        internal static readonly List<string> lines = new List<string>();

        static void Write(string level, object message)
        {
            string line = "[" + level + "] " + message;
            lines.Add(line);
            System.Console.WriteLine(line);
        }

        public static void Log(object message)
        {
            Write("Log", message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning", message);
        }

        public static void LogError(object message)
        {
            Write("Error", message);
        }

        /// <summary>Draws in the editor's scene view only, which the stand-in does not have.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }
}
