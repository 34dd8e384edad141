// A plain stand-in for the Unity engine: values, time, input, randomness and the log. Only what the
// scripts in src/ call, and what the start needs to drive them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 up => new Vector2(0f, 1f);

        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 left => new Vector3(-1f, 0f, 0f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public record struct Color(float r, float g, float b, float a = 1f)
    {
        public static Color yellow => new Color(1f, 1f, 0f);
        public static Color black => new Color(0f, 0f, 0f);

        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        /// <summary>
        /// From min up to max, max left out.
        /// </summary>
        public static int Range(int min, int max) => random.Next(min, max);

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public enum KeyCode
    {
        Space,
        C
    }

    /// <summary>
    /// Keys and axes as the start sets them; a key is down only in the frame in which it went down.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (!isHeld)
            {
                held.Remove(key);
            }
            else if (held.Add(key))
            {
                down.Add(key);
            }
        }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void EndFrame() => down.Clear();
    }
}
