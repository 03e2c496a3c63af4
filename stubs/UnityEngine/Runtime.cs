// Plain stand-in for UnityEngine (the Unity engine): time, the application's levels and the log.
// Scenes are not in the project, so loading a level only records and logs its name.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeExact;

        public static int frameCount { get; internal set; }
        public static float time { get { return (float)timeExact; } }
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get { return deltaTime; } }

        internal static void Reset()
        {
            timeExact = 0;
            frameCount = 0;
            deltaTime = 0f;
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; private set; } = string.Empty;

        // Stand-in only: set once Quit has been called, so that the start program ends.
        public static bool hasQuit { get; private set; }

        public static void LoadLevelAdditive(string name)
        {
            loadedLevelName = name;
            Debug.Log("Level requested: " + name);
        }

        public static void Quit()
        {
            hasQuit = true;
            Debug.Log("Application quit");
        }

        internal static void Reset()
        {
            loadedLevelName = string.Empty;
            hasQuit = false;
        }
    }

    public static class Mathf
    {
        public static float Clamp01(float value) { return value < 0f ? 0f : value > 1f ? 1f : value; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        // Stand-in only: makes the draws repeatable.
        public static void InitState(int seed) { generator = new System.Random(seed); }

        // The upper bound is excluded.
        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }

        // Both bounds are included.
        public static float Range(float min, float max)
        {
            return min + (float)(generator.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)) * (max - min);
        }
    }
}
