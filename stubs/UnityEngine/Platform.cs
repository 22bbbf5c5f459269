// Stand-in for the Unity engine (UnityEngine): Application, Screen, Time, Input with Touch, Debug and Handheld, on a fixed 0.02 s frame.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Time
    {
        internal const float Step = 0.02f;

        public static float deltaTime => Step;
        public static float unscaledDeltaTime => Step;
        internal static int frameCount { get; set; }
    }

    /// <summary>Button 0 is the touch; the host sets it and the edges are taken at each frame's start.</summary>
    public static class Input
    {
        internal static bool requested, overUi;
        static bool held, down, up;

        internal static void NextFrame()
        {
            down = requested && !held;
            up = !requested && held;
            held = requested;
        }

        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        /// <summary>The held pointer is one touch, finger 0.</summary>
        public static int touchCount => held ? 1 : 0;
        public static Touch GetTouch(int index) => new Touch();
    }

    public struct Touch
    {
        public int fingerId => 0;
    }

    /// <summary>The player log is stderr; stdout is left to the game's screen.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Handheld.Vibrate()");
    }
}
