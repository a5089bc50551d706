// Stand-in for Unity's engine: Time, Screen and Input (touches and keys set by the host).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
        public static float time { get; internal set; }
        public static float fixedDeltaTime => 0.02f;
    }

    // A phone held upright.
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Escape = 27 }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static partial class Input
    {
        static Touch[] current = new Touch[0];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Touch[] touches => (Touch[])current.Clone();
        public static int touchCount => current.Length;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        // Host side: the touches and keys of the next frame (cleared at the end of it).
        public static void SetTouches(params Touch[] touches) => current = (Touch[])(touches ?? new Touch[0]).Clone();
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        internal static void Clear()
        {
            current = new Touch[0];
            keysDown.Clear();
        }
    }
}
