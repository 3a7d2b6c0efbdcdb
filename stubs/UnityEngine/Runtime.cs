// Stand-in for the Unity engine's runtime services (not the engine): application, input, time, screen,
// player prefs kept in memory, the log and immediate-mode GUI buttons.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None, Escape }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        // A folder that the host sets.
        public static string persistentDataPath { get; internal set; }
        // By index or by name, at the end of the frame.
        public static void LoadLevel(int index) => Player.pendingLevel = index;
        public static void LoadLevel(string name) => Player.pendingLevel = Player.levelNames.IndexOf(name);
        public static void Quit() => Player.quit = true;
    }

    // A desktop: the host drives the left mouse button and the keys, frame by frame.
    public static class Input
    {
        internal static Vector3 mouse;
        internal static bool held, wasHeld;
        internal static KeyCode key;

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
        public static bool GetKeyDown(KeyCode code) => code != KeyCode.None && key == code;
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => Player.FrameTime;
    }

    public static class Screen
    {
        public static int width => 320;
        public static int height => 480;
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteKey(string key) => values.Remove(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Player.log.Add(message?.ToString());
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class GUI
    {
        // True in the frame the mouse is released inside the rect; GUI y counts from the top.
        public static bool Button(Rect position, string text) =>
            Input.GetMouseButtonUp(0) && position.Holds(Input.mouse.x, Screen.height - Input.mouse.y);
    }
}
